/*
 * Declares the browser's load-state enum and a parameterless delegate type, both in the
 * FolderBrowser namespace.
 */
using System;
using System.Collections.Concurrent;
using System.DirectoryServices.AccountManagement;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Security.Principal;


namespace FolderBrowser
{
    #region Enums

	/// <summary>
	/// Members take the default values 0 to 3, in order.
	/// </summary>
	public enum StatoLoad : int
	{
		Start, Loading, Interrupt, End
	}

    #endregion

	#region EventHandler

	public delegate void NextImageDelegate();

	#endregion EventHandler
}

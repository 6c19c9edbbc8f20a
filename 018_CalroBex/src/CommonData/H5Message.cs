using System.Windows;

namespace CommonData
{
    /// <summary>
    /// The program's message to the user, shown in a message box with the program's caption.
    /// </summary>
    public static class H5Message
    {
        public static MessageBoxResult Show(string messaggio)
        {
            return MessageBox.Show(messaggio, "Zentazo", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}

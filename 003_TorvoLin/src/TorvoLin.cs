/*
 * Declares the shared enums, delegate signatures and small interfaces used across several TorvoLin
 * and CalroBex namespaces. Almost none of it carries logic or state. The one executable type is
 * EventArgs<T>, which holds a single read-only value set in its constructor and passed by the two
 * comment-added delegates. Enums without explicit values number their members from zero in
 * declaration order, so inserting or reordering members changes the numbers of every later member.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using System.Resources;
using System.Threading;
using System.Timers;
using LinqToVisualTree;
using CalroBex.VisualElement;
using CalroBex.LayoutElement;
using System.Windows.Xps.Packaging;
using System.Security.Permissions;
using System.Windows.Controls.Primitives;
using System.IO.Compression;
using System.Collections;
namespace TorvoLin
{
    /// <summary>
    /// The Color argument is a struct, so each handler gets its own copy of the colour.
    /// </summary>
    public delegate void ColorChangedEventHandler(System.Windows.Media.Color color);
    public enum FunctionsOnProject
    {
        /// <summary>
        /// The ten members take the values 0 to 9 in this order, with Carrello as the default value
        /// of the type.
        /// </summary>
        Carrello, Carta, Clona, Converti, Elimina,
        Esporta, Genitori, Modifica, Fiaba, Sync
    }

    public enum H5SyncFileType
    {
        None,
        Ordini
    }

    /// <summary>
    /// Because None comes last (value 2), a field of this type that is never assigned holds Aurea
    /// rather than None.
    /// </summary>
    public enum IInfoMarginiDoc
    {
        Aurea,
        Custom,
        None
    }
    public interface IMainForm
    {
        string HTML { get; set; }
        string DocumentBody { get; set; }
        Dictionary<string, string> InsertCustomTextItems { get; set; }
    }
    /// <summary>
    /// None has value 1, so the default value of this type is Recupera, not None.
    /// </summary>
    public enum IRecuperoProject
    {
        Recupera,
        None
    }
    public enum InfoPosInsert
    {
        /// <summary>
        /// None is the sixth member (value 5), so default(InfoPosInsert) is Prima, not None.
        /// </summary>
        Prima, Dopo, Libero, Coda, Testa, None
    }
    public enum TableType
    {
        Undefined,
        NoneBorder,
        BoxBorder,
        FullBorder
    }
}
namespace TorvoLin.LaboratorioEffetti
{
    public enum MBType
    {
        Chiusura,
        Nascondi,
        Mostra
    }
}
namespace TorvoLin.Manager
{
    public enum ETipoPagina
    {
        Singola,
        Doppia
    }
    public enum ETipoPosizione
    {
        Testa,
        Coda,
        Corrente,
        Intervallo,
        Tutte
    }
    public enum IKeyWizard
    {
        /// <summary>
        /// The explicit values keep None at 0 and Facebook at 1 even if members are later
        /// reordered.
        /// </summary>
        None = 0x00,
        Facebook = 0x01,
    }
    public enum IStatusWizard
    {
        Normal, Lock,
    }
    public enum OptPage
    {
        None,
        Insert,
        Delete,
        Cancel
    }
    public enum TipoAccessorio
    {
        Copertine,
        Valige,
        Bordo,
        Cornici
    }
}
namespace TorvoLin.MyUserControl
{
    public enum ClickOperations
    {
        None,
        AddFoto,
        DelFoto,
        AddPage,
        DelPage,
        AddPageNoMessage
    }
    public delegate void CommentAddEventHandler(object sender, EventArgs<FacebookPhotoControl.DataModel.FacebookPhotoComments> e);
    /// <summary>
    /// None has value 4, so an unassigned GradientType reads as Angle.
    /// </summary>
    public enum GradientType
    {
        Angle,
        Horizontal,
        Vertical,
        Radial,
        None
    }
    public delegate void InstagramCommentAddEventHandler(object sender, EventArgs<InstagramPhotoControl.DataModel.InstagramPhotoComments> e);
    /// <summary>
    /// None is last (value 3), so the default value of this type is First.
    /// </summary>
    public enum NavigatorLevel
    {
        First,
        Middle,
        Last,
        None
    }
    /// <summary>
    /// None is value 3, so default(SmartComposerOptions) is Ombra.
    /// </summary>
    public enum SmartComposerOptions
    {
        Ombra,
        Bordo,
        OmbraConBordo,
        None,
    }
    public enum StartAutomatico
    {
        None,
        Normale,
        OnePage,
    }
    public enum TSClicks
    {
        None,
        Applica,
        Annulla,
    }
    public enum TipoComposerCopertine
    {
        Full,
        Genitori,
        Ricamo,
        Scatola,
        /// <summary>
        /// Professionale is an alias with the same value as Full (0), so comparing the two gives
        /// true and a switch cannot list both as separate cases.
        /// </summary>
        Professionale = Full,
    }
    /// <summary>
    /// Event data carrying one value (the comment added in the Facebook/Instagram comment panels).
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// The field is readonly and assigned only in the constructor, so Value stays fixed for the
        /// life of the argument object.
        /// </summary>
        private readonly T mValue;
        public EventArgs(T value) { mValue = value; }
        public T Value { get { return mValue; } }
    }
}
namespace TorvoLin.MyUserControl.HtmlConverter
{
    /// <summary>
    /// Each member names one kind of token; the inline examples show which part of the markup
    /// produces it, with EOF closing the sequence.
    /// </summary>
    internal enum HtmlTokenType
    {
        OpeningTagStart,   // "<FONT" when parsing "<FONT size=2>" string)
        ClosingTagStart,   // "</FONT" when parsing "</FONT>" string
        TagEnd,            // "<FONT size=2>" or "<BR>" opening tag applied
        EmptyTagEnd,       // "<BR/>"
        EqualSign,         // "="
        Name,              // Unrecognized token
        Atom,              // Token in quotes, ot sequence of characters
        Text,              // Uninterpreted text content
        Comment,           // "<!-- -->" region
        EOF                // End of file reached
    }
}
namespace TorvoLin.Store2
{
    /// <summary>
    /// The seventeen members take the values 0 to 16 in this order, with tagAmazon last at 16.
    /// </summary>
    public enum TagStoreCat
    {
        tagStampe, tagFotolibri, tagCalendari, tagCreafacile, tagPromozioni,
        tagCataloghi, tagPreferiti, tagEditoria, tagTele, tagTipografia,
        tagGadget, tagCoupon, tagAccessori, tagDesign, tagPack, tagFashion, tagAmazon
    }
}
namespace TorvoLin.ViewModel
{
    public enum CopertinaProSelection
    {
        Selezionata,
        NonSelezionataCopertina,
        NonSelezionatoColore,
        Personalizzata
    }
    public enum VisualizzazioneThumb
    {
        Normali,
        Grandi,
        MoltoGrandi
    }
}
namespace TorvoLin.Wizard
{
    public interface IWizardControl
    {
        void EseguiAvanti();
        void EseguiIndietro();
        void EseguiAnnulla();
        FrameworkElement WinParent();
    } 
}
namespace CalroBex.LayoutElement
{
    public enum ILYType { Immagine, Testo, Xaml };
    public enum ITypeLy { None, Copertina, Pagina }
}
namespace CalroBex.VisualElement
{
    public enum ActionType { Delete, Move, Resize, Insert };
    public delegate void AddPositionFoto();
    public delegate void AggiornaZIndex();
    public delegate void AttivaMenuText();
    public delegate void ClickButton();
    public delegate void DeleteElemento();
    public delegate void EffectElemento();
    public interface ElementoBase
    {
        bool isSelect { get; set; }
        bool isModified { get; set; }
        bool isEdit { get; set; }
        bool isBorder { get; set; }
    }
    public delegate void FocusEnabled();
    /// <summary>
    /// Only Inner and Outher are numbered explicitly; None takes 0, so ordering by value gives
    /// None, Outher, Inner.
    /// </summary>
    public enum FrameType { None, Inner = 2, Outher = 1 }
    public enum GenericContainerType 
    {
        Image, Text
    }
    /// <summary>
    /// The interface is internal, so only types in the same assembly can implement or call it.
    /// </summary>
    internal interface IUndoRedo
    {
        void Undo(int level);
        void Redo(int level);
        void InsertObjectforUndoRedo(ChangeRepresentationObject dataobject);
    }
    public delegate void ModifiedElemento();
    public delegate void OpenHelp();
    public delegate void SetElementoTesto();
    public enum TypeShow { Miniature, Pagina, Salvataggio }
}
namespace LinqToVisualTree
{
    /// <summary>
    /// Children walks down the tree and Parent walks up, so an implementer supports traversal in
    /// both directions.
    /// </summary>
    public interface ILinqTree<T>
    {
        IEnumerable<T> Children();
        T Parent { get; }
    }
}

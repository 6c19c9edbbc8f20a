/*
 * Keeps a navigation history of path strings with a cursor, IDCurrent, for back and forward
 * buttons. AddPath appends a path and moves the cursor to the end, while GoBack and GoNext move
 * the cursor and return the path there. After each GoBack or GoNext, the next AddPath call is
 * ignored, so a caller that records every visited path does not record the step just taken from
 * history. Each change raises notifications for both enable flags and both opacities.
 */
namespace EsploraFoto
{
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Linq;

public class Command : MainViewModel
{
    private ObservableCollection<string> paths = new ObservableCollection<string>();

    /// <summary>
    /// One-shot flag set by GoBack and GoNext; the first AddPath call after it returns without
    /// adding anything and clears the flag.
    /// </summary>
    private bool noninserirenodo = false;

    public ObservableCollection<string> Paths
    {
        get
        {
            return paths;
        }
    }

    public int IDCurrent { get; set; }



    public bool CanGoBack
    {
        get
        {
            return IDCurrent > 0 && paths.Count > 1;
        }
    }

    public bool CanGoNext
    {
        get
        {
            return IDCurrent < paths.Count - 1 && paths.Count > 1;
        }
    }

    public double OpacityBack
    {
        get
        {
            if (CanGoBack)
            {
                return 1;
            }
            // A button that cannot be used is shown at 0.3 opacity, one that can at 1.
            return 0.3;
        }
    }

    public double OpacityNext
    {
        get
        {
            if (CanGoNext)
            {
                return 1;
            }
            return 0.3;
        }
    }

    public void AddPath(string Path)
    {
        if (noninserirenodo)
        {
            noninserirenodo = false;
            return;
        }

        // Only the last entry is compared, case-sensitively. With [A,B], adding B changes nothing
        // and leaves IDCurrent as it was, while adding A gives [A,B,A].
        if (paths.Count > 0 && paths[paths.Count - 1] == Path) return;

        // Entries after the cursor are kept: with [A,B,C] and IDCurrent 0, AddPath(D) gives
        // [A,B,C,D] with IDCurrent 3.
        paths.Add(Path);
        IDCurrent = paths.Count - 1;

        NotifyPropertyChanged("CanGoBack");
        NotifyPropertyChanged("CanGoNext");
        NotifyPropertyChanged("OpacityBack");
        NotifyPropertyChanged("OpacityNext");
    }

    public string GoBack()
    {
        // An empty history returns "" and does not set the skip flag.
        if (paths.Count < 1) return "";
        if (IDCurrent - 1 < 0)
        {
            IDCurrent = 0;
        }
        else
        {
            IDCurrent--;
        }

        // Set even when the cursor was already at an end and did not move.
        noninserirenodo = true;

        string Path = paths[IDCurrent];

        NotifyPropertyChanged("CanGoBack");
        NotifyPropertyChanged("CanGoNext");
        NotifyPropertyChanged("OpacityBack");
        NotifyPropertyChanged("OpacityNext");

        return Path;
    }

    public string GoNext()
    {
        if (paths.Count < 1) return "";
        if (IDCurrent + 1 > paths.Count - 1)
        {
            IDCurrent = paths.Count - 1;
        }
        else
        {
            IDCurrent++;
        }

        noninserirenodo = true;

        string Path = paths[IDCurrent];

        NotifyPropertyChanged("CanGoBack");
        NotifyPropertyChanged("CanGoNext");
        NotifyPropertyChanged("OpacityBack");
        NotifyPropertyChanged("OpacityNext");

        return Path;

    }
}
}

// Stand-in for the wyDay AutomaticUpdater WPF control (wyDay.Controls), which is not served.
// It holds the members the program calls. A check finds no update: there is no update server
// behind it, so it goes back to idle, shows the "already up to date" text on its menu item and
// raises UpToDate; UpdateAvailable and ReadyToBeInstalled are never raised.
using System;
using System.Windows;
using System.Windows.Controls;

namespace wyDay.Controls
{
    public enum UpdateType { Automatic, CheckAndDownload, OnlyCheck, DoNothing }

    public enum UpdateStepOn { Nothing, Checking, DownloadingUpdate, ExtractingUpdate, UpdateAvailable, UpdateDownloaded, UpdateReadyToInstall }

    public class FailArgs : EventArgs
    {
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
    }

    public delegate void FailHandler(object sender, FailArgs e);

    public delegate void UpdateProgressChanged(object sender, int progress);

    public class Translation
    {
        public string AlreadyUpToDate { get; set; } = "You already have the latest version";
        public string ChangesInVersion { get; set; } = "Changes in version";
        public string Checking { get; set; } = "Checking for updates";
        public string CheckForUpdatesMenu { get; set; } = "Check for updates";
        public string Downloading { get; set; } = "Downloading update";
        public string Extracting { get; set; } = "Extracting update";
        public string UpdateAvailable { get; set; } = "Update available";
        public string UpdateFailed { get; set; } = "Update failed";
        public string UpdateNowButton { get; set; } = "Update now";
        public string InstallOnNextStart { get; set; } = "Update will be installed on next start";
        public string SuccessfullyUpdated { get; set; } = "Successfully updated";
    }

    public class AutomaticUpdater : Control
    {
        MenuItem menuItem;

        public AutomaticUpdater()
        {
            Visibility = Visibility.Collapsed;
        }

        public event FailHandler CheckingFailed;
        public event FailHandler DownloadingOrExtractingFailed;
        public event EventHandler UpdateAvailable;
        public event EventHandler ReadyToBeInstalled;
        public event EventHandler UpToDate;
        public event UpdateProgressChanged ProgressChanged;

        public Translation Translation { get; } = new Translation();

        public UpdateType UpdateType { get; set; } = UpdateType.Automatic;

        public UpdateStepOn UpdateStepOn { get; private set; } = UpdateStepOn.Nothing;

        /// <summary>Change notes of the pending update; empty while none is pending.</summary>
        public string Changes { get; private set; } = "";

        /// <summary>The menu item whose header shows the updater's state.</summary>
        public MenuItem MenuItem
        {
            get { return menuItem; }
            set
            {
                menuItem = value;
                if (menuItem != null)
                    menuItem.Header = Translation.CheckForUpdatesMenu;
            }
        }

        /// <summary>
        /// Starts a check when the updater is idle and returns whether it started. With no update
        /// server the check ends at once with nothing found.
        /// </summary>
        public bool ForceCheckForUpdate(bool recheck)
        {
            if (UpdateStepOn != UpdateStepOn.Nothing)
                return false;
            UpdateStepOn = UpdateStepOn.Checking;
            if (menuItem != null)
                menuItem.Header = Translation.Checking;
            if (ProgressChanged != null)
                ProgressChanged(this, 100);
            UpdateStepOn = UpdateStepOn.Nothing;
            Changes = "";
            if (menuItem != null)
                menuItem.Header = Translation.AlreadyUpToDate;
            if (UpToDate != null)
                UpToDate(this, EventArgs.Empty);
            return true;
        }

        public bool ForceCheckForUpdate()
        {
            return ForceCheckForUpdate(false);
        }

        /// <summary>
        /// Installs a downloaded update. No update is ever downloaded by this stand-in, so there is
        /// nothing to install.
        /// </summary>
        public void InstallNow()
        {
        }
    }
}

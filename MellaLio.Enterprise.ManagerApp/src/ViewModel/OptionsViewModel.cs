/*
 * Backs the options dialog. The energy rate is kept in local application settings and saved on
 * every change. The client monitor method and the admin group live on the server, and both are
 * read again through the repository each time the dialog is shown. Changes to these server
 * settings are sent at once, and any failure shows up in an error text property rather than as a
 * thrown exception. The file also defines the fixed list of update-interval choices and the
 * interval type they hold, which compares by duration and prints itself as hours and minutes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using MellaLio.Enterprise.ManagerApp.Properties;
using MellaLio.Server;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Ten choices in ascending order, from 10 minutes to 5 hours. All of them stay under one day,
    /// which matters because ToString reads only Hours and Minutes.
    /// </summary>
    public class UpdateIntervalChoicesViewModel : List<UpdateInterval>
    {

        public UpdateIntervalChoicesViewModel()
        {
            Add(new UpdateInterval(0, 10, 0));
            Add(new UpdateInterval(0, 15, 0));
            Add(new UpdateInterval(0, 30, 0));
            Add(new UpdateInterval(0, 45, 0));
            Add(new UpdateInterval(1, 0, 0));
            Add(new UpdateInterval(1, 30, 0));
            Add(new UpdateInterval(2, 0, 0));
            Add(new UpdateInterval(3, 0, 0));
            Add(new UpdateInterval(4, 0, 0));
            Add(new UpdateInterval(5, 0, 0));
        }
    }

    public class UpdateInterval
    {
        public UpdateInterval(TimeSpan ts)
        {
            TimeSpan = ts;
        }

        public UpdateInterval(int hours, int mins, int secs)
        {
            TimeSpan = new TimeSpan(hours, mins, secs);
        }

        public TimeSpan TimeSpan { get; set; }

        /// <summary>
        /// For example, 45 minutes gives "45 mins", 1 h 30 min gives "1 hr 30 mins", and 3 h gives
        /// "3 hrs" followed by an empty minutes part. Seconds are never shown.
        /// </summary>
        public override string ToString()
        {
            if (TimeSpan.Hours == 0)
                return TimeSpan.Minutes + " mins";
            if (TimeSpan.Hours == 1)
                return TimeSpan.Hours + " hr " + ((TimeSpan.Minutes == 0) ? "" : (TimeSpan.Minutes + " mins"));
            return TimeSpan.Hours + " hrs " + ((TimeSpan.Minutes == 0) ? "" : (TimeSpan.Minutes + " mins"));
        }

        /// <summary>
        /// Two intervals are equal when the other object is an UpdateInterval with the same
        /// duration. So an interval built with the TimeSpan constructor matches a list entry of the
        /// same length, and GetHashCode uses that same duration to stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is UpdateInterval)
                if (TimeSpan == (obj as UpdateInterval).TimeSpan)
                    return true;
                else return false;
            else
                return false;
        }

        public override int GetHashCode()
        {
            return TimeSpan.GetHashCode();
        }

    }



    public class OptionsViewModel : DialogViewModel, IDataErrorInfo
    {
        #region Fields

        string _errorText;
        Settings _appSettings;
        ClientMonitorMethod _monitorMethod;
        public string _adminGroupName;

        #endregion

        #region Ctor and Private Members
        internal OptionsViewModel(Settings appSettings, IRepository repo)
            :base(repo)
        {
            _appSettings = appSettings;
            DisplayName = Strings.OptionsViewModel_DisplayName;

            // The view model subscribes to its own RequestShow, so the server values are refreshed
            // every time the dialog opens.
            RequestShow += new EventHandler(OptionsViewModel_RequestShow);
        }

        /// <summary>
        /// Both settings are read from the server each time the dialog is shown. Each read fails on
        /// its own: a failure sets only that setting's error text and keeps the previous value, and
        /// a successful read clears it.
        /// </summary>
        void OptionsViewModel_RequestShow(object sender, EventArgs e)
        {
            try
            {
                _monitorMethod = Repository.GetMonitorMethod();
                SetMonitorError = null;
            }
            catch (Exception)
            {
                SetMonitorError = "error retrieving monitor setting";
            }
            try
            {
                _adminGroupName = Repository.GetAdminGroup();
                AdminGroupNameError = null;
            }
            catch (Exception)
            {
                AdminGroupNameError = "error retrieving admin group setting";
            }
            // An empty name tells the view that every property changed.
            OnPropertyChanged(string.Empty);
        }

        public void Close()
        {
            OnRequestClose();
        }

        public double EnergyRate
        {
            get
            {
                return _appSettings.DefaultEnergyRate;
            }
            set
            {
                // Every assignment saves the settings at once, so a rate entered in the dialog
                // persists without a separate save step.
                _appSettings.DefaultEnergyRate = value;
                _appSettings.Save();
            }
        }

        public string EnergyRateLabel
        {
            get 
            {
                return Strings.OptionsViewModel_EnergyRate;
            }
        }

        public string EnergyRateSuffix
        {
            get
            {
                return Strings.EnergyRateSuffix;
            }
        }
        public string CloseLabel
        {
            get
            {
                return Strings.OptionsViewModel_CloseLabel;
            }
        }


        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            set
            {
                if (value == _errorText) return;
                _errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }


        /// <summary>
        /// Setting the name that is already stored only clears the error. An empty or null name
        /// clears the admin group on the server. Any other name is first looked up with GetADGroup
        /// and then stored. If either call throws, the stored name stays as it was, the exception
        /// message becomes the error text and the full exception is logged.
        /// </summary>
        public string AdminGroupName
        {
            get { return _adminGroupName; }
            set
            {
                if (value == _adminGroupName)
                {
                    AdminGroupNameError = null;
                    OnPropertyChanged("AdminGroupNameError");
                }
                else
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            Repository.SetAdminGroup(null);
                            _adminGroupName = null;
                            AdminGroupNameError = null;
                        }
                        catch (Exception e)
                        {
                            AdminGroupNameError = e.Message;
                            Logger.LogMessage(e.ToString(), EventLogEntryType.Error);
                        }
                    }
                    else
                    {
                        //
                        // This code will check if the admin group exists before setting it
                        // notice that if not exists, it will return an error.
                        // if the admin group does exist, the change will be saved.
                        // when the admin group does not exist, the restored group will not be saved
                        //
                        try
                        {
                            Repository.GetADGroup(value);
                            Repository.SetAdminGroup(value);
                            _adminGroupName = value;
                            AdminGroupNameError = null;
                        }
                        catch (Exception e)
                        {
                            AdminGroupNameError = e.Message;
                            Logger.LogMessage(e.ToString(), EventLogEntryType.Error);
                        }

                    }

                    // Raised after both success and failure, so bindings re-read the stored name;
                    // after a failure, that is still the previous name.
                    OnPropertyChanged("AdminGroupName");
                    OnPropertyChanged("AdminGroupNameError");
                }
            }
        }

        /// <summary>
        /// These auto-properties raise no change notice themselves. The code that sets
        /// AdminGroupNameError and SetMonitorError raises the notice by name, or for all
        /// properties, afterwards.
        /// </summary>
        public string AdminGroupNameError { get; set; }

        /// <summary>
        /// Each of the three flags shows whether one monitor method is current. Every setter
        /// ignores the assigned bool and selects its own method through SetMonitor.
        /// </summary>
        public bool NoMonitor
        {
            get
            {
                return _monitorMethod == ClientMonitorMethod.None;
            }
            set
            {
                SetMonitor(ClientMonitorMethod.None);
            }
        }

        public bool ClientMessage
        {
            get
            {
                return _monitorMethod == ClientMonitorMethod.ClientMessage;
            }
            set
            {
                SetMonitor(ClientMonitorMethod.ClientMessage);
            }
        }

        public bool ServerPing
        {
            get
            {
                return _monitorMethod == ClientMonitorMethod.ServerPing;
            }
            set
            {
                SetMonitor(ClientMonitorMethod.ServerPing);
            }
        }
        /// <summary>
        /// Does nothing when the method is already current. Otherwise the method is sent to the
        /// server, and whether or not that succeeds, the local choice becomes the new method. All
        /// three flags and the error text are then announced, so the view shows the selection
        /// together with any error.
        /// </summary>
        private void SetMonitor(ClientMonitorMethod method)
        {
            if (_monitorMethod == method)
            {
                return;
            }

            try
            {
                Repository.SetClientMonitorMethod(method);
                SetMonitorError = null;

            }
            catch (Exception)
            {
                SetMonitorError = "error changing setting on server.  See server event log";
            }
            _monitorMethod = method;
            OnPropertyChanged("NoMonitor");
            OnPropertyChanged("ClientMessage");
            OnPropertyChanged("ServerPing");
            OnPropertyChanged("SetMonitorError");
        }


        public string SetMonitorError { get; set; }


        /// <summary>
        /// Reads the version of the assembly that contains this class.
        /// </summary>
        public string Version
        {
            get
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                return executingAssembly.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// These are the IDataErrorInfo members. Neither the object-level Error nor any column,
        /// EnergyRate included, reports an error.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "EnergyRate")
                {
                    return null;
                }
                return null;
            }
        }

        #endregion
    }


}

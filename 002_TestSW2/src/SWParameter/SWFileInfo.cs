/*
 * Holds four text values describing one file (name, sheet metal, success and cause of error) and
 * raises PropertyChanged with the matching property name whenever a property is set, so that bound
 * views can refresh.
 */
using System.ComponentModel;

namespace SWParameter
{
    class SWFileInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// The first three values go straight into their fields, while the cause of error goes
        /// through its setter; no handler can be attached yet, so no event fires.
        /// </summary>
        public SWFileInfo(string fileName,string sheetMetal,string successful,string causeOfError)
        {
            this.fileName = fileName;
            this.sheetMetal = sheetMetal;
            this.successful = successful;
            this.CauseOfError = causeOfError;
        }

        private string fileName;
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
                // The event is null while nothing is subscribed, so raising it without this check
                // would throw NullReferenceException.
                if (PropertyChanged!=null)
                {
                    // The name string must match the property name exactly, or listeners will not
                    // refresh this property.
                    PropertyChanged(this, new PropertyChangedEventArgs("FileName"));
                }
            }
        }

        private string sheetMetal;
        public string SheetMetal
        {
            get
            {
                return sheetMetal;
            }
            set
            {
                sheetMetal = value;
                if (PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SheetMetal"));
                }
            }
        }

        private string successful;
        public string Successful { 
            get
            {
                return successful;
            }
            set
            {
                // The event fires even when the new value equals the old one.
                successful = value;
                if (PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Successful"));
                }
            }
        }

        private string causeOfError;
        public string CauseOfError { 
            get
            {
                return causeOfError;
            }
            set
            {
                causeOfError = value;
                if (PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CauseOfError"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

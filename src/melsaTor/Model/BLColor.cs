/*
 * Holds a light color for data binding. Setting any of the three channel values does three things:
 * it raises change notifications for that channel, raises them for the derived newcolor preview,
 * and pushes all three channels to the shared busylight device. The preview treats channel values
 * as 0–100 and rescales them to 0–255 bytes before formatting.
 */
using Busylight;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace melsaTor.Model
{
    public class BLColor : INotifyPropertyChanged
    {
        private string _color = "#b1b1af";
        private int _newred;
        private int _newgreen;
        private int _newblue;

        public string busylightcolor { get; set; } = "#000000";

        public string color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                RaisePropertyChanged("color");
            }
        }

        public int newred
        {
            get
            {
                return _newred;
            }
            set
            {
                _newred = value;
                RaisePropertyChanged("newred");
                RaisePropertyChanged("newcolor");
                // Each setter lights the device. Setting the three channels one after another
                // therefore sends three Light calls, and the first two carry colors that are only
                // partly updated.
                SetNewBusylightColor();
            }
        }
 
        public int newgreen
        {
            get
            {
                return _newgreen;
            }
            set
            {
                _newgreen = value;
                RaisePropertyChanged("newgreen");
                RaisePropertyChanged("newcolor");
                SetNewBusylightColor();
            }
        }

        public int newblue
        {
            get
            {
                return _newblue;
            }
            set
            {
                _newblue = value;
                RaisePropertyChanged("newblue");
                RaisePropertyChanged("newcolor");
                SetNewBusylightColor();
            }
        }

        private void SetNewBusylightColor()
        {
            var color = new BusylightColor();
            // The raw channel values go to the device without the 0–100 to 0–255 rescaling that
            // newcolor applies.
            color.RedRgbValue = newred;
            color.GreenRgbValue = newgreen;
            color.BlueRgbValue = newblue;
            BLPropertyBase.busylight.Light(color);
        }

        internal static byte corr(int blvalue)
        {
            // Multiplying before dividing keeps integer precision: 50 gives 12750 / 100 = 127.
            // Results above 255 wrap on the byte cast, e.g. 101 gives 257, which becomes 1.
            return (byte)(blvalue * 255 / 100);
        }

        public string newcolor
        {
            get
            {
                // Color.FromRgb sets full alpha, so ToString yields #AARRGGBB. For example,
                // channels 100, 0, 0 give #FFFF0000.
                return System.Windows.Media.Color.FromRgb(corr(newred), corr(newgreen), corr(newblue)).ToString();
            }
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

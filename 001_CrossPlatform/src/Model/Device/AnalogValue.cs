using System;

namespace BLEApp.CrossPlatform.Model.Device
{
    public class AnalogValue
    {
        public enum SensorType : byte
        {
            Unknown = 0,   /// Unknown sensor type
            VoltageSensor= 1,   /// Analog voltage sensor
            Temperature=2,  /// Temperature sensor
            Light=3,    /// Light sensor
            Moisture=4, /// Moisture sensor
            Flow=5,     /// Flow Sensor
            Current=6,  /// Current sensor
            Acceleration=7, /// Acceleration value
        }

        #region Members

        protected short _value;

        /// <summary>
        /// The sensor type which provided the value
        /// </summary>
        protected SensorType _sensorType;

        /// <summary>
        /// C'tor (no args)
        /// </summary>
        public AnalogValue()
        {
        }

        /// <summary>
        /// C'tor (with args)
        /// </summary>
        /// <param name="value">Analog value</param>
        /// <param name="type">The sensor type which provided the value </param>
        public AnalogValue(short value, SensorType type)
        {
            _value = value;
            _sensorType = type;
        }

        #endregion Mmebers

        #region Properties

        /// <summary>
        /// The sensor type which provided the value
        /// </summary>
        public SensorType Sensor
        {
            get { return _sensorType; }
            set { _sensorType = value; }
        }

        /// <summary>
        /// An analog value
        /// </summary>
        public short Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets value formatted as a string corresponding to the
        /// sensor type and value
        /// </summary>
        /// <returns>textual representation of the sensor value</returns>
        public string GetValueFormatted()
        {
            string setting;

            switch( _sensorType )
            {
                case SensorType.VoltageSensor:
                    // Raw values are in hundredths of a volt. Values in [-50, 49] are shown in mV:
                    // 37 becomes "370 mV". Larger ones are shown in volts, right-aligned to 8
                    // characters: 250 becomes "    2.50 V".
                    if(_value< 50 && _value >= -50 )
                        setting = String.Format( "{0} mV", _value * 10 );
                    else
                        setting = String.Format( "{0,8:F2} V", _value / 100.0);
                    break;
                case SensorType.Temperature:
                    // Raw values are in tenths of a degree, so 235 becomes "23.5 °C".
                    setting = String.Format( "{0,4:F1} °C", _value / 10.0 );
                    break;
                case SensorType.Light:
                    setting = String.Format("{0} Lx", _value);
                    break;
                case SensorType.Moisture:
                    setting = String.Format("{0,4:F1} %", _value / 10.0);
                    break;
                case SensorType.Flow:
                    setting = String.Format("{0,4:F1} l/s", _value / 10.0);
                    break;
                case SensorType.Current:
                    // Uses the same scale and threshold as voltage, with mA below 0.5 A and A from
                    // there up.
                    if (_value < 50 && _value >= -50)
                        setting = String.Format("{0} mA", _value * 10);
                    else
                        setting = String.Format("{0,8:F2} A", _value / 100.0);
                    break;
                case SensorType.Acceleration:
                    setting = String.Format( "{0} m/s2", _value );
                    break;
                // Bytes cast to SensorType that have no named member also land here and print the
                // bare number.
                case SensorType.Unknown:
                default:
                    setting = _value.ToString();
                    break;
            }
            return setting;
        }

        /// <summary>
        /// Override of toString
        /// </summary>
        /// <returns>The string representation the object</returns>
        public override string ToString()
        {
            // base.ToString() supplies the type name as a prefix.
            return String.Format( "{0}, [sensor={1}, value={2}]", base.ToString(), _sensorType, _value );
        }

        #endregion Properties
    }
}

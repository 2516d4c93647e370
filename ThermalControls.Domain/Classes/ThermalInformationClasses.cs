using System.ComponentModel;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;

namespace GarriVel.ThermalControls.Domain.Classes
{
    public class ThermalValueClass : ThermalValue
    {
        private string value;
        private MeasurementUnit measurementUnit;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Value
        {
            get { return value; }
            set { this.value = value; changed("Value"); }
        }

        public MeasurementUnit MeasurementUnit
        {
            get { return measurementUnit; }
            set { measurementUnit = value; changed("MeasurementUnit"); }
        }

        private void changed(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    public class ThermalStatusInformationClass : ThermalStatusInformation
    {
        public string ID { get; set; }
        public ThermalType Type { get; set; }
        public ThermalValue ThermalValue { get; set; }
    }

    public class ThermalControlInformationClass : ThermalControlInformation
    {
        private int percentage;
        private FanSpeedMode fanSpeedMode;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ID { get; set; }
        public ThermalValue ThermalValue { get; set; }

        public int Percentage
        {
            get { return percentage; }
            set { percentage = value; changed("Percentage"); }
        }

        public FanSpeedMode FanSpeedMode
        {
            get { return fanSpeedMode; }
            set { fanSpeedMode = value; changed("FanSpeedMode"); }
        }

        private void changed(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    public class ThermalStatusInformationFactory
    {
        public static readonly ThermalStatusInformationFactory Instance = new ThermalStatusInformationFactory();

        public ThermalStatusInformationClass NewThermalStatusInformationClass(string id, ThermalType type, double value, MeasurementUnit unit)
        {
            return new ThermalStatusInformationClass
            {
                ID = id,
                Type = type,
                ThermalValue = new ThermalValueClass { Value = value.ToString(), MeasurementUnit = unit }
            };
        }
    }

    public class ThermalControlInformationFactory
    {
        public static readonly ThermalControlInformationFactory Instance = new ThermalControlInformationFactory();

        public ThermalControlInformationClass NewThermalControlInformationClass(string id, double value, MeasurementUnit unit, int percentage, FanSpeedMode fanSpeedMode)
        {
            return new ThermalControlInformationClass
            {
                ID = id,
                ThermalValue = new ThermalValueClass { Value = value.ToString(), MeasurementUnit = unit },
                Percentage = percentage,
                FanSpeedMode = fanSpeedMode
            };
        }
    }
}

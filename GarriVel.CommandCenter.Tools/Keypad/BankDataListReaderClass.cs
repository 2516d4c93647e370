using System.Collections.ObjectModel;
using System.Windows.Media;

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Reads the keypad banks and their colours from the registry.
    /// </summary>
    public class BankDataListReaderClass
    {
        public ObservableCollection<BankData> Read()
        {
            var banks = new ObservableCollection<BankData>();
            foreach (var pair in BankRegistry.ReadColors())
            {
                var color = (Color)ColorConverter.ConvertFromString(pair.Value);
                banks.Add(new BankData { Name = pair.Key, Color = new SolidColorBrush(color) });
            }
            return banks;
        }
    }
}

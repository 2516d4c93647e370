namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Stores one bank's colour ("#AARRGGBB") in the registry.
    /// </summary>
    public class BankColorDataWriterClass
    {
        public void Write(string bank, string color)
        {
            BankRegistry.WriteColor(bank, color);
        }
    }
}

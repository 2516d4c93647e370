namespace GarriVel.Tools
{
    /// <summary>
    /// Icon of a message box. The values are those of System.Windows.MessageBoxImage, so MsgBox casts them.
    /// </summary>
    public enum MsgBoxIcon
    {
        None = 0,
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64
    }

    /// <summary>
    /// Buttons of a message box. The values are those of System.Windows.MessageBoxButton, so MsgBox casts them.
    /// </summary>
    public enum MsgBoxButtons
    {
        Ok = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    /// <summary>
    /// Answer of a message box. Yes and Ok are one answer: callers ask Yes/No questions and test for Ok.
    /// </summary>
    public enum MsgBoxResult
    {
        None = 0,
        Ok = 1,
        Yes = Ok,
        No = 2,
        Cancel = 3
    }

    /// <summary>
    /// Turns the answer code of a message box (IDOK 1, IDCANCEL 2, IDYES 6, IDNO 7, as System.Windows.MessageBoxResult
    /// numbers them) into a MsgBoxResult. Kept free of WPF types.
    /// </summary>
    public static class MsgBoxAnswer
    {
        public static MsgBoxResult FromCode(int code)
        {
            switch (code)
            {
                case 1:
                    return MsgBoxResult.Ok;
                case 2:
                    return MsgBoxResult.Cancel;
                case 6:
                    return MsgBoxResult.Yes;
                case 7:
                    return MsgBoxResult.No;
                default:
                    return MsgBoxResult.None;
            }
        }
    }
}

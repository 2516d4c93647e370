/*
 * Declares the contract for editing one lighting action on a color wheel. SetData passes the
 * action and its allowed features in, DataModified reports edits, and KeypadColorChanged reports
 * keypad color changes. The outer Action<> is System's delegate, and the inner Action is the Tools
 * type.
 */
using System;
using System.Windows;
using GarriVel.GalraLix.Tools;
using Action = GarriVel.GalraLix.Tools.Action;

namespace GarriVel.GalraLix.Editor
{    
    public interface ActionColorWheelPresenter
    {
        event Action<Action> DataModified;
        event Action<string, string, bool> KeypadColorChanged;
        bool IsShowingKeypad { get; }
        bool IsEnabled { get; set; }
        Visibility Visibility { get; set; }
        WorkingMode Mode { get; set; }
        void RefreshLayout(string model);
        void RemoveColorFilter();        
        void CloseIfOpen();
        void CleanLayout(string model);
        void SetData(Action data, bool isColorAllowed, bool isMorphAllowed, bool isPulseAllowed, bool isBlackAllowed, bool isChangeDurationAllowed);
        void SetKeypadData();
    }
}

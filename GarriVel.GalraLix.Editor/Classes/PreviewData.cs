using System.Windows.Media;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// What one LED shows in the live preview; equal when every field is equal, so an unchanged
    /// list is not sent again.
    /// </summary>
    public class PreviewData
    {
        public uint LightID { get; private set; }
        public ActionEnum ActionType { get; private set; }
        public Color PrimaryColor { get; private set; }
        public Color SecondaryColor { get; private set; }

        public PreviewData(uint lightID, ActionEnum actionType, Color primaryColor, Color secondaryColor)
        {
            LightID = lightID;
            ActionType = actionType;
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PreviewData;
            return other != null && other.LightID == LightID && other.ActionType == ActionType
                && other.PrimaryColor == PrimaryColor && other.SecondaryColor == SecondaryColor;
        }

        public override int GetHashCode()
        {
            return (int)LightID ^ ((int)ActionType << 24) ^ PrimaryColor.GetHashCode() ^ SecondaryColor.GetHashCode();
        }

        public static bool operator ==(PreviewData left, PreviewData right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(PreviewData left, PreviewData right)
        {
            return !(left == right);
        }
    }
}

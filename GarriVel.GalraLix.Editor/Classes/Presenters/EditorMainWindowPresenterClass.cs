/*
 * Sets the main window's title from the title provider.
 */
using GarriVel.GalraLix.Editor.Classes.ObjectFactories;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class EditorMainWindowPresenterClass 
    {
        public EditorMainWindowView View { get; set; }
        public AppTitleProvider TitleProvider { get; set; }

        /// <summary>
        /// View and TitleProvider must both be assigned first; a null one throws here.
        /// </summary>
        public void Init()
        { 
            this.View.SetTitle(this.TitleProvider.Title);
        }
    }
}

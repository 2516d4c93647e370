using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using AppFXConfigurator;
using AppFXConfigurator.Classes.Presenters;
using LightFXConfigurator.Classes.Data;
using LightFXConfigurator.Classes.Helpers;
using LightFXConfigurator.Classes.Serialization;
using Xunit;

namespace GalraLix.Tests.AppFX
{
    /// <summary>
    /// 012 beneath its WPF window. Under Mono the presenter's constructor cannot run (its colour picker field is a
    /// WPF window), nor can a method that shows a MessageBox or file dialog (Open, Save, SaveAs, AskAndSave): the
    /// presenter is built as its constructor does, with a colour picker that answers as the user would, and the
    /// paths behind the dialogs are tested through the library calls they make and the dirty flag they read.
    /// </summary>
    public class AppFXConfiguratorTests
    {
        private class Picker : ISetColorPresenter
        {
            public uint Color { get; set; }
            public bool Ok = true;
            public bool GetColor() => Ok;
            public bool GetColor(uint color) => Ok;
        }

        private static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        private static ApplicationPresenter newPresenter(ISetColorPresenter picker = null)
        {
            var presenter = (ApplicationPresenter)FormatterServices.GetUninitializedObject(typeof(ApplicationPresenter));
            typeof(ApplicationPresenter).GetField("colorPresenter", Private).SetValue(presenter, picker ?? new Picker());
            typeof(ApplicationPresenter).GetMethod("initConfigurationClass", Private).Invoke(presenter, new object[] { new AppFXConfiguration() });
            return presenter;
        }

        private static bool isDirty(ApplicationPresenter presenter) => (bool)typeof(ApplicationPresenter).GetField("isDirty", Private).GetValue(presenter);

        private static void markSaved(ApplicationPresenter presenter) => typeof(ApplicationPresenter).GetField("isDirty", Private).SetValue(presenter, false);

        [Fact]
        public void NewConfiguration_IsEmptyAndClean_UntilChanged()
        {
            var presenter = newPresenter();
            Assert.Empty(presenter.Configuration.Categories);
            Assert.Empty(presenter.Configuration.Events);
            Assert.False(isDirty(presenter));  // AskAndSave (open, close) goes on without asking

            presenter.Configuration.Name = "Racer";
            Assert.True(isDirty(presenter));   // closing now asks whether to save
        }

        [Fact]
        public void InsertCategoryAndEvent_IdIsMaxPlusOne()
        {
            var presenter = newPresenter();
            Assert.Equal(0, presenter.InsertCategory());
            Assert.Equal(1, presenter.InsertCategory());
            presenter.Configuration.Categories[0].ID = 7;
            Assert.Equal(2, presenter.InsertCategory());
            Assert.Equal(new[] { 7, 2, 8 }, presenter.Configuration.Categories.Select(c => c.ID));

            Assert.Equal(0, presenter.InsertEvent());
            presenter.Configuration.Events[0].ID = 5;
            Assert.Equal(1, presenter.InsertEvent());
            Assert.Equal(new[] { 5, 6 }, presenter.Configuration.Events.Select(e => e.ID));
        }

        [Fact]
        public void RemoveCategory_RefusedWhileAnEventUsesIt()
        {
            var presenter = newPresenter();
            presenter.InsertCategory();
            presenter.InsertCategory();
            presenter.InsertEvent();
            Category used = presenter.Configuration.Categories[1], free = presenter.Configuration.Categories[0];
            // The event's category combo stores the chosen category's ID (SelectedValuePath="ID").
            presenter.Configuration.Events[0].Category = used.ID;

            Assert.True(presenter.IsCategoryInUse(used));  // the window shows RemovingCategoryError and keeps it
            Assert.False(presenter.IsCategoryInUse(free));
            Assert.Equal(0, presenter.RemoveCategory(free));
            Assert.Equal(-1, presenter.RemoveCategory(used));  // last item gone: nothing left to select
            Assert.Empty(presenter.Configuration.Categories);
        }

        [Fact]
        public void Colors_AddEditRemoveAndMoveBetweenEvents()
        {
            var picker = new Picker { Color = 0xFF00FF00 };
            var presenter = newPresenter(picker);
            presenter.InsertEvent();
            presenter.InsertEvent();
            Event first = presenter.Configuration.Events[0], second = presenter.Configuration.Events[1];

            Assert.Equal(0, presenter.InsertColor(first));
            Assert.Equal(1, presenter.InsertColor(first));
            Assert.Equal(-1, presenter.InsertColor(new Event()));  // not in this configuration
            picker.Ok = false;
            Assert.Equal(-1, presenter.InsertColor(first));        // dialog cancelled
            Assert.Equal(0xFF0000FFu, presenter.GetColor(0xFF0000FF));
            picker.Ok = true;
            picker.Color = 0x80FF0000;
            first.Colors[1].Value = presenter.GetColor(first.Colors[1].Value);
            Assert.Equal("#80FF0000", first.Colors[1].ToWPFColorString());
            // The colour dialog reads its hex text so, and shows the alpha byte.
            Assert.Equal(0x80FF0000L, Utils.ConvertHexToInt("80FF0000"));
            Utils.GetColorComponents(0x80FF0000, out byte a, out byte r, out byte g, out byte b);
            Assert.Equal(new byte[] { 0x80, 0xFF, 0, 0 }, new[] { a, r, g, b });

            // Dragging a colour onto another event's empty list: removed from the source, inserted at 0.
            Color moved = first.Colors[1];
            first.Colors.Remove(moved);
            second.Colors.Insert(0, moved);
            Assert.Same(moved, second.Colors[0]);
            Assert.Equal(-1, presenter.RemoveColor(first.Colors[0]));  // the only one: nothing left to select
            Assert.Empty(first.Colors);
            presenter.InsertColor(second);
            Assert.Equal(0, presenter.RemoveColor(moved));
            Assert.Equal(-1, presenter.RemoveColor(moved));  // no event holds it any more
        }

        [Fact]
        public void DirtyState_EveryChangeMarksTheConfiguration()
        {
            var changes = new Action<ApplicationPresenter, AppFXConfiguration>[]
            {
                (p, c) => c.Version = "2", (p, c) => c.RegistryKey = "HKEY_CURRENT_USER", (p, c) => c.Image = new byte[] { 1 },
                (p, c) => p.InsertCategory(), (p, c) => c.Categories[0].Name = "Weapons", (p, c) => p.RemoveCategory(c.Categories[0]),
                (p, c) => p.InsertEvent(), (p, c) => c.Events[0].Category = 1, (p, c) => c.Events[0].Description = "Shot",
                (p, c) => p.InsertColor(c.Events[0]), (p, c) => c.Events[0].Colors[0].Value = 1, (p, c) => p.RemoveColor(c.Events[0].Colors[0]),
                (p, c) => { var m = c.Events[0].Colors[0]; c.Events[0].Colors.Remove(m); c.Events[1].Colors.Add(m); },
                (p, c) => p.RemoveEvent(c.Events[1]),
            };
            foreach (var change in changes)
            {
                var presenter = newPresenter();
                AppFXConfiguration config = presenter.Configuration;
                presenter.InsertCategory();
                presenter.InsertEvent();
                presenter.InsertEvent();
                presenter.InsertColor(config.Events[0]);
                markSaved(presenter);
                config.Events[0].Colors[0].Value = config.Events[0].Colors[0].Value;  // same value: no change
                Assert.False(isDirty(presenter));

                change(presenter, config);
                Assert.True(isDirty(presenter));
            }

            // A colour that left the configuration no longer marks it.
            var p2 = newPresenter();
            p2.InsertEvent();
            p2.InsertColor(p2.Configuration.Events[0]);
            Color removed = p2.Configuration.Events[0].Colors[0];
            p2.RemoveColor(removed);
            markSaved(p2);
            removed.Value = 5;
            Assert.False(isDirty(p2));
        }

        [Fact]
        public void SaveThenOpen_GivesBackTheSameConfiguration()
        {
            var presenter = newPresenter(new Picker { Color = 0xFF112233 });
            AppFXConfiguration saved = presenter.Configuration;
            saved.Name = "Racer";
            saved.Version = "1.2";
            saved.RegistryKey = "HKEY_LOCAL_MACHINE";
            saved.SubKey = @"SOFTWARE\Racer";
            saved.ValueName = "InstallDir";
            saved.Executable = "racer.exe";
            saved.Image = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 255 };
            presenter.InsertCategory();
            saved.Categories[0].Name = "Weapons";
            saved.Categories[0].Description = "Guns";
            presenter.InsertEvent();
            saved.Events[0].Name = "Shot";
            saved.Events[0].Category = 1;
            saved.Events[0].Description = "A shot is fired";
            presenter.InsertColor(saved.Events[0]);
            presenter.InsertColor(saved.Events[0]);
            saved.Events[0].Colors[1].Value = 0x80FFFFFF;
            string file = Path.Combine(Path.GetTempPath(), "appfx-" + Guid.NewGuid() + ".afx");
            try
            {
                // Save and Open call these two with the chosen file name.
                Assert.True(new ConfigFileSerializer().Serialize(saved, file));
                foreach (AppFXConfiguration opened in new[] { new ConfigFileDeserializer().Deserialize(file),
                    new ConfigFileDeserializer().Deserialize(File.ReadAllText(file)) })  // the editor (006) passes the content
                {
                    Assert.Equal(new[] { "Racer", "1.2", "HKEY_LOCAL_MACHINE", @"SOFTWARE\Racer", "InstallDir", "racer.exe" },
                        new[] { opened.Name, opened.Version, opened.RegistryKey, opened.SubKey, opened.ValueName, opened.Executable });
                    Assert.Equal(saved.Image, opened.Image);
                    Assert.Equal("1 Weapons Guns", string.Join(";", opened.Categories.Select(c => $"{c.ID} {c.Name} {c.Description}")));
                    Assert.Equal("1 Shot 1 A shot is fired #FF112233,#80FFFFFF", string.Join(";", opened.Events.Select(e =>
                        $"{e.ID} {e.Name} {e.Category} {e.EventDescription} " + string.Join(",", e.Colors.Select(c => c.ToWPFColorString())))));
                    // Changes inside the opened configuration reach DataWasChanged again.
                    string changed = null;
                    opened.DataWasChanged += name => changed = name;
                    opened.Events[0].Colors[0].Value = 1;
                    Assert.Equal("Events", changed);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Open_FileThatIsNoConfiguration_Throws()
        {
            // Open catches the exception and shows OpenFileError; the window keeps the previous configuration.
            string file = Path.Combine(Path.GetTempPath(), "appfx-" + Guid.NewGuid() + ".afx");
            try
            {
                foreach (string content in new[] { "just some text", "<Theme><Name>x</Name></Theme>" })
                {
                    File.WriteAllText(file, content);
                    Assert.Throws<InvalidOperationException>(() => new ConfigFileDeserializer().Deserialize(file));
                }
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Null(new ConfigFileDeserializer().Deserialize(""));  // 006: an entry with no original file
        }
    }
}

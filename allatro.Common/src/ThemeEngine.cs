using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace allatro.Common
{
    /// <summary>
    /// Theme images from theme\&lt;theme name&gt;\ beside the program. A control whose name has an
    /// image there (Name.png) gets it when its owner is themed; Name_Event.png is its look for an
    /// event; the lists below are fixed image sets.
    /// </summary>
    public class ThemeEngine
    {
        public const string DefaultTheme = "default";

        /// <summary>The combo box face, tiled.</summary>
        public static Image comboxImg;

        private readonly string _folder;

        public ThemeEngine(Control owner)
            : this(owner, DefaultTheme)
        {
        }

        public ThemeEngine(Control owner, string themeName)
        {
            _folder = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "theme"), themeName);
            comboxImg = Load("Combox");
            Style(owner);
        }

        public void SetEventStyle(Control owner, Control target, string eventName)
        {
            SetImage(target, Load(target.Name + "_" + eventName));
        }

        /// <summary>[0] the interactive-lesson page's background.</summary>
        public List<Bitmap> GetHudongControlImg()
        {
            return Bitmaps("HudongControl");
        }

        /// <summary>[0] hover/pressed, [1] normal, [2] disabled viewer button.</summary>
        public List<Bitmap> GetViewerImg()
        {
            return Bitmaps("Viewer_Hover", "Viewer_Normal", "Viewer_Disabled");
        }

        /// <summary>[0] normal, [1] hover, [2] selected navigation tab.</summary>
        public List<Bitmap> GetTabImg()
        {
            return Bitmaps("Tab_Normal", "Tab_Hover", "Tab_Selected");
        }

        /// <summary>[0] hover, [1] pressed, [2] normal library button.</summary>
        public List<Bitmap> GetBtnLibraryImg()
        {
            return Bitmaps("Library_Hover", "Library_Pressed", "Library_Normal");
        }

        private void Style(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                SetImage(control, Load(control.Name));
                Style(control);
            }
        }

        private static void SetImage(Control target, Image image)
        {
            if (image == null) return;
            PictureBox pictureBox = target as PictureBox;
            if (pictureBox != null) pictureBox.Image = image;
            else target.BackgroundImage = image;
        }

        private List<Bitmap> Bitmaps(params string[] names)
        {
            List<Bitmap> bitmaps = new List<Bitmap>();
            foreach (string name in names)
            {
                Bitmap bitmap = Load(name);
                if (bitmap == null) throw new FileNotFoundException("Theme image missing", Path.Combine(_folder, name + ".png"));
                bitmaps.Add(bitmap);
            }
            return bitmaps;
        }

        private Bitmap Load(string name)
        {
            string file = Path.Combine(_folder, name + ".png");
            // Read into memory, so the file is not held open for the image's life.
            return File.Exists(file) ? new Bitmap(new MemoryStream(File.ReadAllBytes(file))) : null;
        }
    }
}

/*
 * A combo box that paints a tiled theme image over itself by intercepting WM_PAINT in WndProc. In
 * drop-down-list style, WmPaint replaces the default painting and wraps the image draw in
 * BeginPaint and EndPaint. In other styles, the default painting runs first and the image is drawn
 * over it. A shared flag sends nested paint messages down the default path.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using allatro.Common;


namespace allatro.Shell
{
    [ToolboxBitmap(typeof(ComboBox))]
    class ComBoxControl : ComboBox
    {
        private const int WM_PAINT = 15;

        /// <summary>
        /// True while the custom draw runs, so a WM_PAINT that arrives during it goes to the
        /// default handler.
        /// </summary>
        private bool _bPainting;

        #region Render

        private void RenderComboBox(ref Message m)
        {
          
            Rectangle rc = new Rectangle(Point.Empty, Size);
            using (var graph = Graphics.FromHwnd(m.HWnd))
            {
                // Tiles the theme image across the control's bounds, drawing through a Graphics
                // made from the message's window handle.
                ControlPaintEx.DrawBackgroundImage(graph, ThemeEngine.comboxImg, Color.White, ImageLayout.Tile, this.Bounds, this.ClientRectangle);
            }
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    WmPaint(ref m);
                    return;

                default:
                    base.WndProc(ref m);
                    break;

            }

        }

        private void WmPaint(ref Message m)
        {
            if (DropDownStyle == ComboBoxStyle.DropDownList)
            {
                NativeMethods.PAINTSTRUCT PS = new NativeMethods.PAINTSTRUCT();
                if (_bPainting == false)
                {
                    _bPainting = true;

                    //BeginPaint函数开始一个绘图过程，准备好要绘制的表面。调用EndPaint函数来改变使用过的绘图设备环境的状态。  

                    NativeMethods.BeginPaint(m.HWnd, ref PS);
                    this.RenderComboBox(ref m);
                    NativeMethods.EndPaint(m.HWnd, ref PS);
                    _bPainting = false;
                    // A nonzero result tells Windows that the paint message was handled.
                    m.Result = NativeMethods.TRUE;
                }
                else
                    base.WndProc(ref m);

            }
            else
            {
                base.WndProc(ref m);
                this.RenderComboBox(ref m);
            }


        }
    }
}

/*
 * Draws a memory block, given as a JToken in Tag, as a 100-pixel-wide picture and shows it as a
 * column of 400-row strips. RenderUI paints the whole block on the left half and its used part on
 * the right half at one scale, labels both ends of each, then cuts the picture into strips that
 * are added to the flow panel on the GUI thread. CloseUI closes and removes the strips and drops
 * GUIStack, which RenderUI needs to be set.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TMMM.GUI
{
   [ToolboxItem(false)]
   [AppUI(Name = "MemoryBlockPageControl", Type = typeof(MemoryBlockPageControl))]
   public partial class MemoryBlockPageControl : UserControl, IAppUI
   {
      private static Logger log = LogManager.GetCurrentClassLogger();
      /// <summary>
      /// Supplies RootGUI, whose Invoke is used to add the strip controls on the GUI thread;
      /// CloseUI sets it to null.
      /// </summary>
      [AppResource("GUIStack")]
      public IGUIStack GUIStack;

      public void RenderUI()
      {
         this.SuspendLayout();
         this.contentFLP.SuspendLayout();

         if (this.Tag is JToken blockJToken)
         {
            int startIndex = blockJToken.Value<int>("StartIndex");
            int size = blockJToken.Value<int>("Size");
            int usedSize = blockJToken.Value<int>("UsedSize");

            int allIndex = 0;
            int endIndex = startIndex + size;
            int allEnd = allIndex + usedSize;

            // The picture height follows the block size: up to 400 units gives 400 pixels, up to
            // 1600 gives 1600, up to 3200 gives 3200, and anything larger gives 4800.
            int pixel = 1600;
            if (size <= 400)
            {
               pixel = 400;
            }
            else if (size <= 1600)// 400 * 4
            {
               pixel = 1600;
            }
            else if (size <= 3200)// 400 * 8
            {
               pixel = 3200;
            }
            else
            {
               pixel = 400 * 12;
            }

            Bitmap memoryBitmap = new Bitmap(100, pixel);

            Brush blockBrush = new SolidBrush(Color.FloralWhite);
            Brush usedBrush = new SolidBrush(Color.LightGray);

            // Pixels per unit. For size 1000 on 1600 pixels the scale is 1.6, so 250 used units
            // fill 400 pixels. A size of 0 gives a scale of 0.
            double scale = size > 0 ? pixel * 1.0 / size : 0;

            Graphics g = Graphics.FromImage(memoryBitmap);
            int fontHeight = this.Font.Height;

            g.FillRectangle(blockBrush, new RectangleF(0f, 0f, 100f, pixel));
            double height = usedSize * scale;
            // The gray used bar starts at the top of the right half; with StartIndex 100, Size
            // 1000 and UsedSize 250 it is 400 pixels tall, the left labels read 100 and 1099 and
            // the right labels read 0 and 249.
            g.FillRectangle(usedBrush, new RectangleF(50, 0f, 50, (float)height));

            g.DrawString(startIndex.ToString(), this.Font, Brushes.Blue, new PointF(0f, 0f));
            int endY = pixel - fontHeight;
            int lastIndex = endIndex - 1;
            // An empty block would give -1 as its last index, so 0 is shown instead.
            if (lastIndex < 0)
            {
               lastIndex = 0;
            }
            g.DrawString(lastIndex.ToString(), this.Font, Brushes.Blue, new PointF(0f, endY));

            g.DrawString(allIndex.ToString(), this.Font, Brushes.Brown, new PointF(50, 0f));
            // The used bar's end label is raised by one font height so its text ends where the bar
            // ends.
            double endUsedY = usedSize * scale - fontHeight;
            int lastUsedIndex = allEnd - 1;
            if (lastUsedIndex < 0)
            {
               lastUsedIndex = 0;
            }
            g.DrawString(lastUsedIndex.ToString(), this.Font, Brushes.Brown, new PointF(50, (float)endUsedY));

            g.Flush();
            g.Dispose();

            // Counts the 400-row strips, rounding a remainder up; 1600 pixels gives 4 strips.
            int partPixel = pixel % 400;
            int partCount = pixel / 400;
            if (partPixel > 0)
            {
               partCount++;
            }

            for (int i = 0; i < partCount; i++)
            {
               Bitmap bitmap = new Bitmap(100, 400);

               for (int x = 0; x < 100; x++)
               {
                  for (int y = 0; y < 400; y++)
                  {
                     int rowIndex = 400 * i + y;
                     if (rowIndex >= pixel)
                     {
                        break;
                     }
                     bitmap.SetPixel(x, y, memoryBitmap.GetPixel(x, rowIndex));
                  }
               }

               // Each strip bitmap becomes the Tag of a new MemoryPartPageControl, which is
               // created and added through RootGUI.Invoke because RenderUI can be reached from the
               // worker thread started in MemoryDebugBrowserForm.
               this.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
               {
                  MemoryPartPageControl partControl = new MemoryPartPageControl();
                  partControl.Tag = bitmap;
                  this.contentFLP.Controls.Add(partControl);
               }));
            }
            // The full picture is disposed only after every strip has copied its rows.
            memoryBitmap.Dispose();
         }

         this.contentFLP.ResumeLayout(true);
         this.ResumeLayout(true);
      }

      public void CloseUI()
      {
         this.Tag = null;
         this.SuspendLayout();
         this.contentFLP.SuspendLayout();

         if (this.contentFLP.Controls != null)
         {
            if (this.contentFLP.Controls.Count > 0)
            {
               foreach (Control control in this.contentFLP.Controls)
               {
                  if (control is IAppUI)
                  {
                     IAppUI appUI = control as IAppUI;

                     if (appUI != null)
                     {
                        appUI.CloseUI();
                     }
                  }
               }
               this.contentFLP.Controls.Clear();
            }
         }

         this.contentFLP.ResumeLayout(false);
         this.ResumeLayout(false);
         this.GUIStack = null;
      }

      public MemoryBlockPageControl()
      {
         InitializeComponent();
      }
   }
}

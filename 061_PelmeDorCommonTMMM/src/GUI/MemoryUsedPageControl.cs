/*
 * Draws the used range of a memory block, given as a JToken in Tag, as a 100-pixel-wide picture
 * and shows it as a column of 400-row strips. RenderUI fills the picture gray to stand for units 0
 * to UsedSize-1 and labels both ends. GetBlockList then fetches the block's children and paints
 * each as a colored, labelled rectangle on the right half with the same scale and Graphics, so it
 * must run before that Graphics is disposed. The strips are added on the GUI thread, and CloseUI
 * closes and removes them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TMMM.GUI
{
   [AppUI(Name = "MemoryUsedPageControl", Type = typeof(MemoryUsedPageControl))]
   public partial class MemoryUsedPageControl : UserControl, IAppUI
   {
      private static Logger log = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// 应用服务的客户端访问组件
      /// </summary>
      [AppResource]
      public IEventServerClient ServerClient;
      [AppResource("GUIStack")]
      public IGUIStack GUIStack;

      public void RenderUI()
      {
         if (!(this.Tag is JToken blockJToken))
         {
            return;
         }

         string blockId = blockJToken.Value<string>("Id");
         int startIndex = 0;
         int usedSize = blockJToken.Value<int>("UsedSize");
         // A block with nothing used draws nothing; this also keeps the scale below from dividing
         // by zero.
         if (usedSize < 1)
         {
            return;
         }

         // The height is chosen from UsedSize in the same steps as the block diagram: 400, 1600,
         // 3200 or 4800 pixels.
         int pixel = 1600;
         if (usedSize <= 400)
         {
            pixel = 400;
         }
         else if (usedSize <= 1600)// 400 * 4
         {
            pixel = 1600;
         }
         else if (usedSize <= 3200)// 400 * 8
         {
            pixel = 3200;
         }
         else
         {
            pixel = 400 * 12;
         }

         Bitmap usedBitmap = new Bitmap(100, pixel);
         Brush blockBrush = new SolidBrush(Color.FloralWhite);
         Brush usedBrush = new SolidBrush(Color.LightGray);

         // For UsedSize 1000 the picture is 1600 pixels tall and the scale is 1.6 pixels per unit.
         double scale = pixel * 1.0 / usedSize;

         Graphics g = Graphics.FromImage(usedBitmap);
         int fontHeight = this.Font.Height;

         g.FillRectangle(usedBrush, new RectangleF(0f, 0f, 100f, pixel));
         g.DrawString(startIndex.ToString(), this.Font, Brushes.Brown, new PointF(0f, 0f));
         int endY = pixel - fontHeight;
         int lastIndex = usedSize - 1;
         // Clamps the bottom label to 0; with UsedSize 1 the last index is already 0.
         if (lastIndex < 1)
         {
            lastIndex = 0;
         }
         g.DrawString(lastIndex.ToString(), this.Font, Brushes.Brown, new PointF(0f, endY));

         GetBlockList(blockId, scale, g);

         g.Flush();
         g.Dispose();

         // Each strip is 400 rows, and a remainder adds one more strip; strip i copies rows 400*i
         // to 400*i+399.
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
                  bitmap.SetPixel(x, y, usedBitmap.GetPixel(x, rowIndex));
               }
            }

            // Each strip bitmap becomes the Tag of a new MemoryPartPageControl, which is created
            // and added on the GUI thread.
            this.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
            {
               MemoryPartPageControl partControl = new MemoryPartPageControl();
               partControl.Tag = bitmap;
               this.contentFLP.Controls.Add(partControl);
            }));
         }
         usedBitmap.Dispose();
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
         this.ServerClient = null;
      }

      public MemoryUsedPageControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Paints onto the caller's Graphics; if the request fails or returns no blocks, nothing is
      /// drawn and the gray background stays.
      /// </summary>
      private void GetBlockList(string parentId, double scale, Graphics g)
      {
         log.Debug("调用数据库模块获取子内存块列表");
         JArray blockJArray = null;
         ServerClient.CreateRequest("/Memory/GetBlockListByParentId", parentId)
            .Success(delegate (object blockListObject)
            {
               log.Debug("数据库模块成功获取子内存块列表");
               blockJArray = blockListObject as JArray;
            })
            .Error(delegate (Exception ex)
            {
               log.Error(ex, "数据库模块未能成功获取子内存块列表");
            })
            .Request();

         if (blockJArray == null)
         {
            return;
         }
         else if (blockJArray.Count < 1)
         {
            return;
         }

         // Child colors cycle through these seven, so the eighth child is red again.
         Color[] colors = new Color[]
         {
            Color.Red,
            Color.Orange,
            Color.Yellow,
            Color.Green,
            Color.Cyan,
            Color.Blue,
            Color.Purple
         };

         int c = 0;
         Brush font = Brushes.Black;
         int fontHeight = this.Font.Height;

         foreach (var blockJToken in blockJArray)
         {
            int size = blockJToken.Value<int>("Size");

            int startIndex = blockJToken.Value<int>("StartIndex");
            int endIndex = startIndex + size;

            Color backgroundColor = colors[c];
            c++;
            if (c >= 7)
            {
               c = 0;
            }

            Brush backgroundBrush = new SolidBrush(backgroundColor);

            // A child's StartIndex and Size are both multiplied by the scale, with the picture top
            // as 0: at scale 1.6, a child starting at 250 with size 100 fills rows 400 to 560, is
            // labelled 250 at its top, and 349 one font height above its bottom.
            double tempHeight = startIndex * scale;
            double tempWidth = size * scale;
            g.FillRectangle(backgroundBrush, new RectangleF(50, (float)tempHeight, 50, (float)tempWidth));
            g.DrawString(startIndex.ToString(), this.Font, font, new PointF(50, (float)tempHeight));

            double tempEndY = endIndex * scale - fontHeight;
            int lastIndex = endIndex - 1;
            if (lastIndex < 0)
            {
               lastIndex = 0;
            }
            g.DrawString(lastIndex.ToString(), this.Font, font, new PointF(50, (float)tempEndY));

            string dataId = blockJToken.Value<string>("DataId");
            string blockType = blockJToken.Value<string>("BlockType");

            // A child without a DataId gets a label at its middle: Free for a Group block,
            // BoolArea for a Variable block and Bad for any other type; for the child above, the
            // middle is index 300, which is row 480.
            if (string.IsNullOrEmpty(dataId))
            {
               double halfSize = size * 1.0 / 2;
               double halfIndex = endIndex - halfSize;
               double halfHeight = halfIndex * scale;
               if (blockType == MemoryBlockTypeEnum.Group)
               {
                  g.DrawString("Free", this.Font, font, new PointF(50, (float)halfHeight));
               }
               else if (blockType == MemoryBlockTypeEnum.Variable)
               {
                  g.DrawString("BoolArea", this.Font, font, new PointF(50, (float)halfHeight));
               }
               else
               {
                  g.DrawString("Bad", this.Font, font, new PointF(50, (float)halfHeight));
               }
            }
         }
      }
   }
}

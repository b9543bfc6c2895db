/*
 * Prints one BusinessInfo record on a single page in one of three fixed layouts, picked in Print
 * by the record's phone number style. Print builds a PrintDocument for that layout and attaches
 * two handlers. The BeginPrint handler sets portrait orientation and an 800 by 1001 paper size.
 * The PrintPage handler draws each field at hard-coded coordinates. Printing happens only if the
 * user confirms the print dialog. The constructor and two of the page handlers write back into the
 * shared BusinessInfo (its notice, and its note when empty), and no handler sets HasMorePages, so
 * each job is one page.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;

namespace WelraLix
{
    /// <summary>
    /// Holds one record and at most one document per layout; calling Print again replaces the
    /// document field for the chosen layout.
    /// </summary>
    public class BusinessPrint
    {
        /// <summary>
        /// The record every page handler reads from; it is the caller's object, not a copy, so any
        /// assignment made here is visible to the caller afterwards.
        /// </summary>
        private BusinessInfo mBusinessinfo;

        /// <summary>
        /// Document for the MZONE style; pd_BeginPrint reaches it through this field rather than
        /// through sender, so it must be assigned before Print is called on it.
        /// </summary>
        private System.Drawing.Printing.PrintDocument pd;
        /// <summary>
        /// Document for the UCOM and SHENZHOU styles; pd_good_BeginPrint reads it through this
        /// field.
        /// </summary>
        private System.Drawing.Printing.PrintDocument pd_good;
        /// <summary>
        /// Document for the RePair style; pd_a_BeginPrint reads it through this field.
        /// </summary>
        private System.Drawing.Printing.PrintDocument pd_a;
        /// <summary>
        /// 业务信息打印构造函数
        /// </summary>
        /// <param name="business">业务信息类</param>
        public BusinessPrint(BusinessInfo business)
        {
            mBusinessinfo = business;
            // Replaces whatever notice the caller set with a fixed one-character string, so the
            // notice text drawn by the page handlers always starts from this value.
            mBusinessinfo.mNotice = ((char)55) + "";
        }

        /// <summary>
        /// 打印业务
        /// </summary>
        public void Print()
        {
            // Exactly one branch runs per call; any other phone number style falls through all
            // three tests and nothing is printed or shown.
            if (mBusinessinfo.mPhoneNumStyle == BusinessInfo.PhoneNumStyle.MZONE)
            {
                pd = new System.Drawing.Printing.PrintDocument();
               
                // BeginPrint fires before the first PrintPage, so the paper size is set before any
                // drawing happens.
                pd.BeginPrint+=new PrintEventHandler(pd_BeginPrint);
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                PrintDialog pdgl = new PrintDialog();
                pdgl.Document = pd;

                // Cancelling the dialog skips printing entirely; the printer the user picks is
                // applied to pd through the dialog's Document link.
                if (pdgl.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        pd.Print();
                    }
                    catch (System.Exception e)
                    {
                        // Print errors are shown to the user and swallowed, so Print never throws
                        // for a failed job.
                        MessageBox.Show(e.Message);
                    }
                }

            }
            else if (mBusinessinfo.mPhoneNumStyle == BusinessInfo.PhoneNumStyle.UCOM ||
                     mBusinessinfo.mPhoneNumStyle == BusinessInfo.PhoneNumStyle.SHENZHOU)
            {
                // Same dialog-and-print sequence as the MZONE branch, but with the pd_good layout,
                // which two different styles share.
                pd_good = new System.Drawing.Printing.PrintDocument();
               
                pd_good.BeginPrint += new PrintEventHandler(pd_good_BeginPrint);
                pd_good.PrintPage += new PrintPageEventHandler(pd_good_PrintPage);
               
                PrintDialog pdgl = new PrintDialog();
                pdgl.Document = pd_good;
                if (pdgl.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        pd_good.Print();
                    }
                    catch (System.Exception err)
                    {
                        MessageBox.Show(err.Message);
                    }
                }

            }
            else if (mBusinessinfo.mPhoneNumStyle == BusinessInfo.PhoneNumStyle.RePair)
            {
                // Same sequence again for the RePair style, which uses the compact pd_a layout.
                pd_a = new System.Drawing.Printing.PrintDocument();
              
                pd_a.BeginPrint += new PrintEventHandler(pd_a_BeginPrint);
                pd_a.PrintPage += new PrintPageEventHandler(pd_a_PrintPage);
               
                PrintDialog pdgl = new PrintDialog();
                pdgl.Document = pd_a;
                if (pdgl.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        pd_a.Print();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

            }

        }


        /// <summary>
        /// Draws the UCOM/SHENZHOU page. The header fields sit at absolute positions, and the body
        /// is laid out relative to pos in rows 20 units apart. Column offsets are 130, 260 and 430.
        /// </summary>
        void pd_good_PrintPage(object sender, PrintPageEventArgs e)
        {
            {
                string date = mBusinessinfo.mDate;
                // Each occurrence of one single-character string in the date is swapped for
                // another before drawing; the stored mDate is left unchanged.
                date = date.Replace(((char)2) + "", ((char)14) + "");
                e.Graphics.DrawString(date,
               new Font((char)17 + "", 10),
               Brushes.Black, (float)(104f), (float)(145));

                e.Graphics.DrawString(mBusinessinfo.mCPhoneNum,
      new Font((char)22 + "", 10),
      Brushes.Black, (float)(210f), (float)(175f));

                e.Graphics.DrawString(mBusinessinfo.mCustomerName,
      new Font((char)26 + "", 10),
      Brushes.Black, (float)(235f), (float)(205f));

                // The manager name is drawn near the page foot at y 840, independent of pos.
                e.Graphics.DrawString(mBusinessinfo.mManagerName,
                  new Font((char)30 + "", 10),
                  Brushes.Black, (float)(590f), (float)(840f));


                // Anchor for the body block. For example, the IMEI is drawn at x 150+130+130 = 410
                // and y 260+20 = 280.
                Point pos = new Point(150, 260);

                // Works on a local copy of the notice; the Replace calls below do not change
                // mBusinessinfo.mNotice.
                string not = mBusinessinfo.mNotice;



                // The replacements run in sequence, each on the output of the one before, so
                // reordering them can change the result when their patterns overlap. The first two
                // lines delete substrings, and the last two replace substrings with a single
                // character.
                not = not.Replace(((char)34 + "") + ((char)11 + "") + ((char)43 + ""), "");
                not = not.Replace(((char)47 + "") + ((char)36 + "") + ((char)10 + "") + ((char)15 + "") + ((char)44 + ""), "");
                not = not.Replace(((char)23 + "") + ((char)39 + "") + ((char)21 + ""), ((char)42 + ""));
                not = not.Replace(((char)25 + "") + ((char)15 + "") + ((char)28 + "") + ((char)13 + "") + ((char)11 + "") + ((char)44 + ""), ((char)8 + ""));


                // When the note is empty it is given a one-character placeholder. This writes into
                // the shared record, so the note stays set after printing.
                if (mBusinessinfo.mNote == "")
                {
                    mBusinessinfo.mNote = ((char)0 + "");
                }


                // Record id row, drawn one row (20 units) above the anchor at y 240.
                e.Graphics.DrawString((char)8 + "" + (mBusinessinfo.mId).ToString(),
                         new Font((char)40 + "", 10),
                         Brushes.Black, (float)pos.X, (float)(pos.Y - 20));

                e.Graphics.DrawString((char)33 + "" + mBusinessinfo.mPPhoneNum,
                       new Font((char)22 + "", 10),
                       Brushes.Black,
                       (PointF)pos);

                e.Graphics.DrawString((char)9 + "" + mBusinessinfo.mPhoneBrand,
                       new Font((char)34 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20));

                e.Graphics.DrawString((char)15 + "" + mBusinessinfo.mPhoneModel,
                       new Font((char)35 + "", 10),
                       Brushes.Black, (float)(pos.X + 130), (float)(pos.Y + 20));

                e.Graphics.DrawString((char)16 + "" + mBusinessinfo.mPhoneIMEI,
                     new Font((char)43 + "", 10),
                     Brushes.Black, (float)(pos.X + 130 + 130), (float)(pos.Y + 20));

                // Fourth column of the second row, at x 150+130+130+170 = 580.
                e.Graphics.DrawString((char)46 + "" + mBusinessinfo.mPhoneMaintenanceState,
                     new Font((char)50 + "", 10),
                     Brushes.Black, (float)(pos.X + 130 + 130 + 170), (float)(pos.Y + 20));


                e.Graphics.DrawString((char)45 + "" + mBusinessinfo.mServiceContent,
                       new Font((char)46 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20 + 20));



                // Third row at y 260+60 = 320; cost, pay style (x 280) and cost style (x
                // 150+130+220 = 500) share it.
                e.Graphics.DrawString((char)47 + "" + mBusinessinfo.mCost,
                       new Font((char)48 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20 + 20 + 20));



                e.Graphics.DrawString((char)55 + "" + mBusinessinfo.mPayStyle,
                   new Font((char)56 + "", 10),
                   Brushes.Black, (float)(pos.X + 130),
                   (float)(pos.Y + 20 + 20 + 20));

                e.Graphics.DrawString((char)61 + "" + mBusinessinfo.mCostStyle,
                    new Font((char)62 + "", 10),
                    Brushes.Black, (float)(pos.X + 130 + 220),
                    (float)(pos.Y + 20 + 20 + 20));


                // Note area at y 340, 560 by 200. DrawString with a rectangle wraps the text and
                // clips anything past the bottom edge.
                RectangleF rectf = new RectangleF(
                    (float)pos.X,
                    (float)(pos.Y + 20 + 20 + 20 + 20),
                     560, 200);

                
                
                e.Graphics.DrawString((char)64 + "" + mBusinessinfo.mNote,
                              new Font((char)65 + "", 10),
                              Brushes.Black, rectf);
                

                // Fixed label at y 260+240 = 500, below the note box; it sits 20 units above the
                // notice box, leaving room for one line.
                e.Graphics.DrawString((char)66 + "",
                      new Font((char)71 + "", 10),
                      Brushes.Black, (float)pos.X, (float)(pos.Y + 20 + 20 + 20 + 180));

                // Notice box at y 520, 560 by 300; the cleaned notice wraps inside it.
                RectangleF rectf_2 = new RectangleF(
                 (float)pos.X, (float)(pos.Y + 20 + 20 + 20 + 180 + 20),
                  560f, 300f);
                e.Graphics.DrawString(not, new Font((char)72 + "", 10),
                              Brushes.Black, (RectangleF)rectf_2);


            }
        }

        /// <summary>
        /// Runs once per job before any page is drawn. PaperSize takes hundredths of an inch, so
        /// 800 by 1001 is 8 by 10.01 inches.
        /// </summary>
        void pd_good_BeginPrint(object sender, PrintEventArgs e)
        {
            pd_good.DefaultPageSettings.Landscape = false;
            pd_good.DefaultPageSettings.PaperSize = new PaperSize((char)76 + "", 800, 1001);
        }


        /// <summary>
        /// Draws the MZONE page. The structure matches pd_good_PrintPage, but every header item is
        /// shifted (date at 106,165 instead of 104,145). The body anchor is 20 units lower, at y
        /// 280.
        /// </summary>
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            {
                string date = mBusinessinfo.mDate;
                // Replaces a two-character substring in the date with another two-character string
                // before drawing.
                date = date.Replace(((char)80 + "") + ((char)81 + ""), ((char)17 + "") + ((char)18 + "") );
                e.Graphics.DrawString(date,
               new Font((char)88 + "", 10),
               Brushes.Black, (float)(106f), (float)(165));

                e.Graphics.DrawString(mBusinessinfo.mCPhoneNum,
      new Font((char)92 + "", 10),
      Brushes.Black, (float)(220f), (float)(192f));

                e.Graphics.DrawString(mBusinessinfo.mCustomerName,
      new Font((char)96 + "", 10),
      Brushes.Black, (float)(235f), (float)(223f));

                e.Graphics.DrawString(mBusinessinfo.mManagerName,
                  new Font((char)100 + "", 10),
                  Brushes.Black, (float)(590f), (float)(855f));
                // Same empty-note placeholder as the other layout, with a different character. It
                // is set before the note is drawn and persists in the shared record.
                if (mBusinessinfo.mNote == "")
                {
                    mBusinessinfo.mNote = ((char)25 + "");
                }

                // Body anchor for this layout. Because it starts at y 280, the note box lands at y
                // 360, the label at y 520 and the notice box at y 540.
                Point pos = new Point(150, 280);

                string not = mBusinessinfo.mNotice;

                // Cleans the local notice with the same kind of ordered delete-then-substitute
                // passes, using this layout's own patterns.
                not = not.Replace(((char)26 + "") + ((char)69 + "") + ((char)15 + ""), "");
                not = not.Replace(((char)53 + "") + ((char)26 + "") + ((char)59 + "") + ((char)46 + "") + ((char)32 + "") + ((char)18 + ""), "");
                not = not.Replace(((char)70 + "") + ((char)22 + "") + ((char)32 + ""), ((char)59 + ""));


                not = not.Replace(((char)50 + "") + ((char)26 + "") + ((char)49 + "") + ((char)46 + "") + ((char)32 + "") + ((char)18 + ""), ((char)66 + ""));

                e.Graphics.DrawString((char)78 + "" + (mBusinessinfo.mId).ToString(),
                         new Font((char)92 + "", 10),
                         Brushes.Black, (float)pos.X, (float)(pos.Y - 20));

                e.Graphics.DrawString((char)86 + "" + mBusinessinfo.mPPhoneNum,
                       new Font((char)100 + "", 10),
                       Brushes.Black,
                       (PointF)pos);

                e.Graphics.DrawString((char)11 + "" + mBusinessinfo.mPhoneBrand,
                       new Font((char)62 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20));

                e.Graphics.DrawString((char)26 + "" + mBusinessinfo.mPhoneModel,
                       new Font((char)63 + "", 10),
                       Brushes.Black, (float)(pos.X + 130), (float)(pos.Y + 20));

                e.Graphics.DrawString((char)8 + "" + mBusinessinfo.mPhoneIMEI,
                     new Font((char)49 + "", 10),
                     Brushes.Black, (float)(pos.X + 130 + 130), (float)(pos.Y + 20));

                e.Graphics.DrawString((char)37 + "" + mBusinessinfo.mPhoneMaintenanceState,
                     new Font((char)52 + "", 10),
                     Brushes.Black, (float)(pos.X + 130 + 130 + 170), (float)(pos.Y + 20));



                e.Graphics.DrawString((char)0 + "" + mBusinessinfo.mServiceContent,
                       new Font((char)64 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20 + 20));



                e.Graphics.DrawString((char)66 + "" + mBusinessinfo.mCost,
                       new Font((char)40 + "", 10),
                       Brushes.Black, (float)pos.X,
                       (float)(pos.Y + 20 + 20 + 20));



                e.Graphics.DrawString((char)1 + "" + mBusinessinfo.mPayStyle,
                   new Font((char)70 + "", 10),
                   Brushes.Black, (float)(pos.X + 130),
                   (float)(pos.Y + 20 + 20 + 20));

                e.Graphics.DrawString((char)9 + "" + mBusinessinfo.mCostStyle,
                    new Font((char)17 + "", 10),
                    Brushes.Black, (float)(pos.X + 130 + 220),
                    (float)(pos.Y + 20 + 20 + 20));


                // Note area, 560 by 200 starting at y 280+80 = 360; text that does not fit is
                // clipped.
                RectangleF rectf = new RectangleF(
                    (float)pos.X,
                    (float)(pos.Y + 20 + 20 + 20 + 20),
                     560, 200);

                e.Graphics.DrawString((char)23 + "" + mBusinessinfo.mNote,
                              new Font((char)77 + "", 10),
                              Brushes.Black, rectf);


                e.Graphics.DrawString((char)58 + "",
                      new Font((char)19 + "", 10),
                      Brushes.Black, (float)pos.X, (float)(pos.Y + 20 + 20 + 20 + 180));

                // Notice box at y 280+260 = 540, 560 by 300.
                RectangleF rectf_2 = new RectangleF(
                 (float)pos.X, (float)(pos.Y + 20 + 20 + 20 + 180 + 20),
                  560f, 300f);
                e.Graphics.DrawString(not, new Font((char)82 + "", 10),
                              Brushes.Black, (RectangleF)rectf_2);

            }

        }

        /// <summary>
        /// Sets portrait orientation and the same 8 by 10.01 inch paper for the MZONE document.
        /// </summary>
        void pd_BeginPrint(object sender, PrintEventArgs e)
        {
            pd.DefaultPageSettings.Landscape = false;
            pd.DefaultPageSettings.PaperSize = new PaperSize((char)75 + "", 800, 1001);
        }

        /// <summary>
        /// Draws the RePair page with absolute coordinates only and no anchor point. It prints the
        /// raw date and the raw note without any replacement or empty-note placeholder. The notice
        /// is not drawn.
        /// </summary>
        void pd_a_PrintPage(object sender, PrintPageEventArgs e)
        {
            {
                string managerArea = mBusinessinfo.mManagerArea;
                e.Graphics.DrawString(managerArea, new Font((char)79 + "", 10), Brushes.Black, 10f, 85f);

                string date = mBusinessinfo.mDate;
                e.Graphics.DrawString(date, new Font((char)78 + "", 10), Brushes.Black, 210f, 135f);


                string managerPhone = mBusinessinfo.mManagerPhone;
                e.Graphics.DrawString(managerPhone, new Font((char)82 + "", 10), Brushes.Black, 210f, 110f);


                string customerName = mBusinessinfo.mCustomerName;
                e.Graphics.DrawString(customerName, new Font((char)83 + "", 10), Brushes.Black, 210f, 160f);

                string customerPhone = mBusinessinfo.mCPhoneNum;
                e.Graphics.DrawString(customerPhone, new Font((char)85 + "", 10), Brushes.Black, 10f, 160f);


                string phoneModel = mBusinessinfo.mPhoneModel;
                e.Graphics.DrawString(phoneModel, new Font((char)89 + "", 10), Brushes.Black, 210f, 190f);

                // mPhoneIMEI must not be null, or ToCharArray throws inside the print job; an
                // empty IMEI draws an empty string.
                char[] imeiChars = mBusinessinfo.mPhoneIMEI.ToCharArray();
                string imeiText = "";
                // Appends a fixed separator character after every IMEI character, including the
                // last. For example, "123" becomes "1", sep, "2", sep, "3", sep, which spreads the
                // digits out on the page.
                for (int n = 0; n < imeiChars.Length; n++)
                {
                    imeiText += (imeiChars[n]) + ((char)90 + "");
                }

                // The spaced IMEI starts at the left edge (x 0) in an 11-point bold font, larger
                // than the 10-point fields.
                e.Graphics.DrawString(imeiText, new Font((char)96 + "", 11, FontStyle.Bold), Brushes.Black, 0f, 273f);



                string note = mBusinessinfo.mNote;
                // The note is drawn at a single point rather than in a rectangle, so it is not
                // wrapped to a fixed width.
                e.Graphics.DrawString(note, new Font((char)105 + "", 10, FontStyle.Bold), Brushes.Black, 20f, 293f);


                string managerName = mBusinessinfo.mManagerName;
                e.Graphics.DrawString(managerName, new Font((char)113 + "", 10), Brushes.Black, 200f, 375f);

            }

        }

        /// <summary>
        /// Sets the same portrait 8 by 10.01 inch paper for the RePair document before its page is
        /// drawn.
        /// </summary>
        void pd_a_BeginPrint(object sender, PrintEventArgs e)
        {
            pd_a.DefaultPageSettings.Landscape = false;
            pd_a.DefaultPageSettings.PaperSize = new PaperSize((char)121 + "", 800, 1001);
        }





    }
}

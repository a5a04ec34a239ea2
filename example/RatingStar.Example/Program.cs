/*
 * Builds a form holding two rating controls, one constructed with five texts and one with none and
 * a third argument of 120, then shows it and reports both ratings on the console after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RatingStar.Example
{
    /// <summary>
    /// Hosts two rating controls in a form and prints what was rated when it closes.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            RatingStarControl labelled = new RatingStarControl(3, new string[] { "Poor", "Fair", "Good", "Very good", "Excellent" }, 0);
            labelled.Location = new Point(10, 10);
            RatingStarControl plain = new RatingStarControl(5, null, 120);
            plain.Location = new Point(10, 200);

            Form form = new Form();
            form.Text = "RatingStar example";
            form.Controls.Add(labelled);
            form.Controls.Add(plain);
            Application.Run(form);

            // Application.Run returns only once the form closes, so these are the final ratings; a
            // star row that was never clicked reports -1.
            foreach (RatingStarControl control in new RatingStarControl[] { labelled, plain })
            {
                Console.WriteLine(control.SelectedStarIndex + " " + control.SelectedStarText);
            }
        }
    }
}

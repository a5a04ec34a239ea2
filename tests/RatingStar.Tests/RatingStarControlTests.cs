/*
 * xUnit tests drive RatingStarControl without a real mouse. Raise calls the protected hover, leave
 * and click handlers on a star's PictureBox through reflection, and Looks reads each star's image
 * back as off, on or over by comparing its pixels with the control's own bitmap resources. Each
 * test builds a new control, raises events in a set order, and checks the star images together
 * with SelectedStarIndex and SelectedStarText, so each assertion depends on the events raised
 * before it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace RatingStar.Tests
{
    public class RatingStarControlTests
    {
        private static readonly string[] Texts = { "Poor", "Fair", "Good", "Very good", "Excellent" };

        /// <summary>
        /// Reads from the control's assembly, so the expected bitmaps are the same images the
        /// control itself displays.
        /// </summary>
        private static readonly ResourceManager Resources =
            new ResourceManager("RatingStar.Properties.Resources", typeof(RatingStarControl).Assembly);

        /// <summary>
        /// Tests treat the order of Controls as left-to-right star order; the caption Label is left
        /// out by the type filter.
        /// </summary>
        private static PictureBox[] Stars(RatingStarControl control)
        {
            return control.Controls.OfType<PictureBox>().ToArray();
        }

        // Raises a star's event the way a user's mouse does.
        private static void Raise(PictureBox star, string method)
        {
            // These handlers are protected members of Control, so NonPublic instance lookup on the
            // base type is needed to reach them.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(star, new object[] { EventArgs.Empty });
        }

        private static string Look(Image image)
        {
            foreach (string name in new[] { "rating_off", "rating_on", "rating_over" })
            {
                Bitmap expected = (Bitmap)Resources.GetObject(name);
                Bitmap actual = (Bitmap)image;
                // Sizes are compared first so that GetPixel never reads outside a smaller image;
                // both loops stop at the first pixel that differs.
                bool same = actual.Size == expected.Size;
                for (int x = 0; same && x < expected.Width; x++)
                {
                    for (int y = 0; same && y < expected.Height; y++)
                    {
                        same = actual.GetPixel(x, y) == expected.GetPixel(x, y);
                    }
                }
                if (same)
                {
                    // Strips the seven-character "rating_" prefix, leaving "off", "on" or "over".
                    return name.Substring(7);
                }
            }
            // An image that matches none of the three bitmaps shows up as "?", so any Looks
            // assertion on it fails.
            return "?";
        }

        private static string Looks(RatingStarControl control)
        {
            return string.Join(" ", Stars(control).Select(star => Look(star.Image)));
        }

        [Fact]
        public void ShowsARowOfStars()
        {
            RatingStarControl plain = new RatingStarControl();
            Assert.Equal(5, Stars(plain).Length);
            Assert.True(plain.AutoSize);
            new Form().Controls.Add(plain);
            Assert.Equal(plain.PreferredSize, plain.Size);
            Assert.Equal("off off off off off", Looks(plain));
            Assert.Equal(string.Empty, plain.SelectedStarText);

            // Two texts give two stars instead of the default five, with a caption label to their
            // right.
            RatingStarControl labelled = new RatingStarControl(3, new[] { "Bad", "Good" }, 0);
            PictureBox[] stars = Stars(labelled);
            Assert.Equal(2, stars.Length);
            Label caption = labelled.Controls.OfType<Label>().Single();
            Assert.True(stars[0].Left < stars[1].Left && stars[1].Right < caption.Left);

            RatingStarControl fixedWidth = new RatingStarControl(3, null, 120);
            Assert.False(fixedWidth.AutoSize);
            // For a scale of 7 x 14, the expected size is 140 x 23, because 20 * 14 / 12 = 23.33
            // rounds to 23.
            SizeF scale = fixedWidth.CurrentAutoScaleDimensions;
            // 120 x 20 as designed at 6 x 12, autoscaled to the font.
            Assert.Equal(new Size((int)Math.Round(120 * scale.Width / 6), (int)Math.Round(20 * scale.Height / 12)), fixedWidth.Size);
        }

        [Fact]
        public void HoverPreviewsTheRating()
        {
            RatingStarControl control = new RatingStarControl(3, Texts, 0);
            // Hovering the third star marks it and every star before it as over and shows its text
            // without changing the rating.
            Raise(Stars(control)[2], "OnMouseHover");
            Assert.Equal("over over over off off", Looks(control));
            Assert.Equal("Good", control.SelectedStarText);
        }

        [Fact]
        public void ClickRates()
        {
            RatingStarControl control = new RatingStarControl(3, Texts, 0);
            // Clicking index 3 turns four stars on; the later click on index 1 shows that a click
            // replaces the rating, even with a lower one.
            Raise(Stars(control)[3], "OnClick");
            Assert.Equal("on on on on off", Looks(control));
            Assert.Equal(3, control.SelectedStarIndex);
            Assert.Equal("Very good", control.SelectedStarText);

            Raise(Stars(control)[1], "OnClick");
            Assert.Equal("on on off off off", Looks(control));
            Assert.Equal(1, control.SelectedStarIndex);
            Assert.Equal("Fair", control.SelectedStarText);
        }

        [Fact]
        public void LeaveRestoresTheRating()
        {
            RatingStarControl control = new RatingStarControl(3, Texts, 0);
            PictureBox[] stars = Stars(control);
            // With no click yet, leaving after a hover sets every star back to off and the text
            // back to empty.
            Raise(stars[3], "OnMouseHover");
            Raise(stars[3], "OnMouseLeave");
            Assert.Equal("off off off off off", Looks(control));
            Assert.Equal(string.Empty, control.SelectedStarText);

            // Only the last clicked star is restored, not an earlier higher one.
            Raise(stars[4], "OnClick");
            Raise(stars[2], "OnClick");
            // After clicks on 4 and then 2, leaving must restore index 2, giving three stars on.
            Raise(stars[4], "OnMouseHover");
            Raise(stars[4], "OnMouseLeave");
            Assert.Equal("on on on off off", Looks(control));
            Assert.Equal("Good", control.SelectedStarText);
        }

        [Fact]
        public void ReadsTheRatingWithoutTexts()
        {
            RatingStarControl control = new RatingStarControl();
            // Index -1 means nothing is rated yet; a click sets the index even when there is no
            // text to show.
            Assert.Equal(-1, control.SelectedStarIndex);
            Raise(Stars(control)[4], "OnClick");
            Assert.Equal(4, control.SelectedStarIndex);
            Assert.Equal(string.Empty, control.SelectedStarText);
        }
    }
}

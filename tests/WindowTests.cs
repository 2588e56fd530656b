/*
 * Builds forms directly from prepared AppState settings and checks what they show: MainWindow's
 * title and course list, AdPopup's choice of banner, and PurchaseDialog's result before and after
 * payment. Billing is set paid only inside try and reset in finally, so other tests see it unpaid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiCourse;
using Xunit;

public class WindowTests : AppTest
{
    [Fact]
    public void MainWindowListsTheCoursesAndTitlesTheOpenedFile()
    {
        // MainWindow reads its courses and header from AppState in its constructor, so both are
        // set before it is built.
        AppState.Settings(new Settings { Courses = new List<Course> { new Course { DisplayName = "First" }, new Course { DisplayName = "Second" } } });
        AppState.CurrentHeader(new Header { Info = new HeaderInfo { Serial = "S", Description = "Opened course" } });

        using MainWindow window = new MainWindow();

        Assert.Equal("Opened course", window.Text);
        Assert.Equal(new object[] { "First", "Second" }, window.Controls.OfType<ListBox>().Single().Items.Cast<object>());
    }

    private static string Image(int width)
    {
        // Writes a blank PNG, 50 pixels tall with the given width, named by its width.
        string path = Path.Combine(Resources, width + ".png");
        Directory.CreateDirectory(Resources);
        using (Bitmap bitmap = new Bitmap(width, 50))
            bitmap.Save(path, ImageFormat.Png);
        return path;
    }

    /// <summary>
    /// Enabled with a loadable image shows the order-1 banner at 120 wide. With a missing image it
    /// shows nothing and sets an error. When disabled it shows nothing and sets no error.
    /// </summary>
    [Theory]
    [InlineData(BannerStatus.Enable, true, 120)]
    [InlineData(BannerStatus.Enable, false, 0)]
    [InlineData(BannerStatus.Disable, true, 0)]
    public void AdPopupShowsTheFirstVisibleBanner(BannerStatus status, bool imageLoads, int width)
    {
        // Order 1 comes before order 2, and the order-0 banner is hidden, so it is skipped despite
        // its lower order.
        List<BannerItem> banners = new List<BannerItem>
        {
            new BannerItem { Visible = true, Order = 2, UrlImage = Image(200) },
            new BannerItem { Visible = true, Order = 1, UrlImage = imageLoads ? Image(120) : Path.Combine(Resources, "missing.png") },
            new BannerItem { Visible = false, Order = 0, UrlImage = Image(80) },
        };
        AppState.Settings(new Settings { Ads = new Ads { ShowBannerStatus = status, Banners = banners } });

        using AdPopup popup = new AdPopup();

        Assert.Equal(width > 0, popup.AdShown());
        Assert.Equal(status == BannerStatus.Enable && !imageLoads, popup.ErrorMessage() != null);
        // A shown popup takes the chosen banner image's width.
        if (popup.AdShown())
            Assert.Equal(width, popup.Width);
    }

    [Fact]
    public void PurchaseDialogShowsTheCourseAndReturnsOkOnlyWhenPaid()
    {
        using PurchaseDialog dialog = new PurchaseDialog { TextContent = "A course" };
        dialog.Show();
        // The buy button is the only one without a preset DialogResult, since Cancel carries
        // Cancel.
        Button buy = dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.None);

        Assert.Equal("A course", dialog.Controls.OfType<Label>().Single().Text);
        buy.PerformClick();
        // While unpaid, the click leaves the result unchanged.
        Assert.NotEqual(DialogResult.OK, dialog.DialogResult);

        Billing.Paid(true);
        try
        {
            buy.PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
        finally
        {
            Billing.Paid(false);
        }
    }
}

/*
 * Builds a borderless popup window that shows one banner image taken from the ad settings and
 * places it in the bottom-right corner of the primary screen. The constructor does all the setup
 * and catches any exception, storing its message and leaving AdShown false. A caller such as
 * AppState.ShowAdPopup checks AdShown before showing the form. Clicking the image starts the
 * banner's target and hides the window, and the red close button also hides it.
 */
using MultiCourse;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

[DesignerCategory("none")]
internal sealed class AdPopup : Form
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool adShown = false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string errorMessage = null;

    /// <summary>
    /// Any failure while loading or laying out the banner is caught here, so building the form
    /// never throws; the form is then marked as not shown and ErrorMessage holds the reason.
    /// </summary>
    public AdPopup()
    {
        try
        {
            InitializeBanner();
        }
        catch (Exception ex)
        {
            this.AdShown(false);
            this.ErrorMessage(ex.Message);
        }
    }

    public bool AdShown()
    {
        return adShown;
    }

    public void AdShown(bool value)
    {
        adShown = value;
    }
    public string ErrorMessage()
    {
        return errorMessage;
    }

    public void ErrorMessage(string value)
    {
        errorMessage = value;
    }
    private void InitializeBanner()
    {
        // Ads missing or disabled returns early without an error, so AdShown stays false and
        // ErrorMessage stays null.
        if (AppState.Settings().Ads == null || AppState.Settings().Ads.ShowBannerStatus == BannerStatus.Disable) { return; }
        // A null Banners list yields null through the ?. operator, and the next line treats that
        // the same as having no visible banners.
        IEnumerable<BannerItem> banners = AppState.Settings().Ads.Banners?.Where(b => b.Visible);
        if (banners == null || banners.Count() == 0) { return; }
        // The banner with the lowest Order wins. OrderBy is stable, so among equal Order values
        // the first in list order is used.
        BannerItem banner = banners.OrderBy(b => b.Order).First();
        PictureBox pictureBox = new PictureBox() { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
        // Load reads the image before the method continues; a bad location throws and ends up in
        // the constructor's catch.
        pictureBox.Load(banner.UrlImage);
        pictureBox.Cursor = Cursors.Hand;
        pictureBox.MouseDown += (s, e) =>
        {
            Process.Start(banner.UrlTarget);
            Hide();
        };
        Button closebutton = new Button() { Text = StringDecoder.Decode(-597585143), Font = new Font(StringDecoder.Decode(-597578559), 10.0F), BackColor = Color.Red, FlatStyle = FlatStyle.Flat, Size = new Size(25, 25), ForeColor = Color.White };
        closebutton.Click += (s, e) =>
        {
            Hide();
        };
        closebutton.FlatAppearance.BorderColor = Color.Red;
        closebutton.FlatAppearance.MouseDownBackColor = Color.DarkRed;
        closebutton.FlatAppearance.MouseOverBackColor = Color.OrangeRed;
        // Puts the 25-pixel button at the top-right corner of the image; for a 300-pixel-wide
        // image it sits at x = 275.
        closebutton.Location = new Point(pictureBox.Image.Width - closebutton.Width, 0);
        // The button is added before the fill-docked picture box, which puts it earlier in the
        // z-order so it is drawn on top of the image.
        Controls.Add(closebutton);
        Controls.Add(pictureBox);

        // Leaves a 10-pixel margin from the right and bottom of the working area; a 1920x1040 area
        // and a 300x250 image give (1610, 780).
        int x = Screen.PrimaryScreen.WorkingArea.Width - pictureBox.Image.Width - 10;
        int y = Screen.PrimaryScreen.WorkingArea.Height - pictureBox.Image.Height - 10;
        ShowInTaskbar = false;
        BackColor = Color.White;
        Location = new Point(x, y);
        Width = pictureBox.Image.Width;
        Height = pictureBox.Image.Height;
        FormBorderStyle = FormBorderStyle.None;
        // Manual start position is what makes the Location set above take effect.
        StartPosition = FormStartPosition.Manual;
        // Reached only if every step above succeeded, so true always means a banner is laid out.
        AdShown(true);
    }
}

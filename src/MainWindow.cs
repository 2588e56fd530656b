/*
 * Builds the main form from AppState. The icon and title come from the current header, and one
 * list fills the form with each saved course's display name.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

[DesignerCategory("none")]
internal sealed class MainWindow : Form
{
    public MainWindow()
    {
        Icon = AppState.AppIcon();
        // A null header leaves the title null instead of throwing.
        Text = AppState.CurrentHeader()?.GetDescription();
        ListBox courses = new ListBox { Dock = DockStyle.Fill };
        courses.Items.AddRange(AppState.Settings().Courses.Select(c => c.DisplayName).ToArray<object>());
        Controls.Add(courses);
        // Registers the form with AppState so that the capture check can find its handle.
        AppState.MainForm(this);
    }
}

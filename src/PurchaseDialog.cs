using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Shows a course that no licence covers; it returns OK only once the purchase is paid.
/// </summary>
[DesignerCategory("none")]
internal sealed class PurchaseDialog : Form
{
    private readonly Label content = new Label { Dock = DockStyle.Fill };

    public PurchaseDialog()
    {
        Button buyButton = new Button { Text = "Buy", Dock = DockStyle.Bottom };
        buyButton.Click += (s, e) =>
        {
            if (Billing.Purchase())
                DialogResult = DialogResult.OK;
        };
        Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
        Controls.Add(content);
        Controls.Add(buyButton);
        Controls.Add(cancelButton);
        CancelButton = cancelButton;
    }

    public string TextContent
    {
        get { return content.Text; }
        set { content.Text = value; }
    }
}

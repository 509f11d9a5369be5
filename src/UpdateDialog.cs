using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Offers the newer version: Yes when the user takes the download, No otherwise.
/// </summary>
internal sealed class UpdateDialog : BaseForm
{
    public UpdateDialog()
    {
        Text = AppSettings.GetProductName();
        Icon = ImageResources.GetAppIcon();
        Label message = new Label();
        message.Location = new Point(8, 12);
        message.Size = new Size(360, 40);
        message.Text = "A newer version of " + AppSettings.GetProductName() + " is available. Download it now?";
        MainTab.Controls.Add(message);
        PrimaryButton.Text = "Yes";
        PrimaryButton.DialogResult = DialogResult.Yes;
        SecondaryButton.Text = "No";
        SecondaryButton.DialogResult = DialogResult.No;
    }
}

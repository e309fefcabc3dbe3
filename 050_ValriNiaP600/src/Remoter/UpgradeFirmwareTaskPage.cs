/*
 * Shows the progress window for a firmware upgrade task. It plugs into the task toolkit through
 * ITTUI, passing the task and cancel flag through to the ProgressTaskForm base. It answers the
 * cancel, timeout, failure and success callbacks with localized message boxes.
 */
namespace ValriNia.P600.Remoter {
  using System.Threading.Tasks;

  using System.Windows.Forms;

  using TorvoLin.Common.TATK;
  using static TorvoLin.Common.TATK.TATKConfiguration;

  public class UpgradeFirmwareTaskPage : ProgressTaskForm, ITTUI
  {
    #region ITTReporter
      /// <summary>
      /// Explicit interface members forward Task and CanCancel to the base form, so the toolkit and
      /// the form share one value.
      /// </summary>
      object ITTReporter.Task
      {
          get => base.Task; set => base.Task = value;
      }
      bool ITTCancelReporter.CanCancel
      {
          get => base.CanCancel; set => base.CanCancel = value;
      }
      /// <summary>
      /// Asks a localized Yes/No question and returns true only when the user clicks Yes, false
      /// otherwise.
      /// </summary>
      public override bool OnCancel(object param)
      {
        var e = true;
        var message_title = LanguageHelper.Translate("${P600.MessageType.Question}");
        var message_text = LanguageHelper.Translate("${P600.Upgrade.Cancel}");

        var dr = System.Windows.Forms.MessageBox.Show(this, message_text, message_title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if(dr == System.Windows.Forms.DialogResult.Yes)
        {
          e = true;
        }
        else
        {
          e = false;
        }
        return e;
      }
      /// <summary>
      /// Shows a localized error box and returns true once it is dismissed; OnFailed below follows
      /// the same pattern.
      /// </summary>
      public override bool OnTimeout(object param)
      {
        var message_text = LanguageHelper.Translate("${P600.Upgrade.Timeout}");
        var message_title = LanguageHelper.Translate("${P600.MessageType.Error}");

        System.Windows.Forms.MessageBox.Show(this, message_text, message_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return true;
      }
      public override bool OnFailed(object param)
      {
        var message_text = LanguageHelper.Translate("${P600.Upgrade.Failed}");
        var message_title = LanguageHelper.Translate("${P600.MessageType.Error}");
        System.Windows.Forms.MessageBox.Show(this, message_text, message_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return true;
      }
      public override bool OnSucceed(object param)
      {
        // Base handling runs before the completion box is shown.
        base.OnSucceed(param);

        var message_text = LanguageHelper.Translate("${P600.Upgrade.Completed}");
        var message_title = LanguageHelper.Translate("${P600.MessageType.Info}");
        System.Windows.Forms.MessageBox.Show(this, message_text, message_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return true;
      }
    public UpgradeFirmwareTaskPage()
    {
        // The translated prompt is set between SuspendLayout and ResumeLayout(true), so layout is
        // recalculated once after the change.
        this.SuspendLayout();
        var prompt = LanguageHelper.Translate("${P600.Upgrade.Firmware}");
        this.Prompt = prompt;
        this.ResumeLayout(true);
    }

      #endregion
  }
}

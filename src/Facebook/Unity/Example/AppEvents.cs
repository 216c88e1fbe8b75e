/*
 * Shows a button that logs an unlocked-achievement app event through the Facebook SDK with a
 * description parameter, then sets the status text and writes a log line that points to the app's
 * analytics page.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                FB.LogAppEvent(
                    AppEventName.UnlockedAchievement,
                    null,
                    new Dictionary<string, object>()
                {
                { AppEventParameterName.Description, "Clicked 'Log AppEvent' button" }
                });
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}

// Stand-in for the Helpshift Android SDK (namespace Helpshiftandroid): support chat and FAQs are not available, so every call does nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Helpshiftandroid
{
    public class Helpshift
    {
        public void install(string apiKey, string domainName, string appId, Dictionary<string, string> config)
        {
        }

        public void registerSessionDelegates()
        {
        }

        public void setUserIdentifier(string userIdentifier)
        {
        }

        public void setNameAndEmail(string userName, string email)
        {
        }

        public void registerDeviceToken(string deviceToken)
        {
        }

        public void handlePushNotification(string issueId)
        {
        }

        public void showConversation(Dictionary<string, object> configMap)
        {
        }

        public void showFAQs(Dictionary<string, object> configMap)
        {
        }

        public void setSDKLanguage(string locale)
        {
        }

        /// <summary>The count would arrive later as a message to the callback object; none is sent.</summary>
        public void getNotificationCount(bool isAsync)
        {
        }
    }

    /// <summary>Receiver of the SDK's messages; no messages come.</summary>
    public class HelpShiftCallBack : MonoBehaviour
    {
    }
}

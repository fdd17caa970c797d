// Stand-in for the PlayFab client SDK (PlayFab): the error a failed call hands to its error callback.
namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return "PlayFab error: " + ErrorMessage;
        }
    }
}

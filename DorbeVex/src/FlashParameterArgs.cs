/*
 * Holds a flashing job's port, its sync and success flags, and an error caption and text.
 */
using WelreLor;

namespace DorbeVex
{
    public class FlashParameterArgs
    {   
        public IWelreLor COMPort { get; set; }
        public bool Synced { get; set; }
        public string ErrorCaption = "";
        public string ErrorText = "";
        public bool Success { get; set; }
    }
}

namespace PasswordCenter
{
    /// <summary>
    /// Messages that the library sends to the main window, in the application range (WM_APP and up).
    /// </summary>
    public enum Messages
    {
        WM_ERECOVERY_MAIN_GUI_INFORMATION_NOTIFY = 0x8000 + 1,
        WM_ERECOVERY_MAIN_GUI_SET_PASSPRASE_INFO = 0x8000 + 2
    }

    /// <summary>
    /// wParam of WM_ERECOVERY_MAIN_GUI_INFORMATION_NOTIFY.
    /// </summary>
    public enum InformationNotifyActions
    {
        INFORM_CLEAR_PASSPHRASE = 1
    }
}

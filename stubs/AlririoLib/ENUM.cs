// Stand-in for AlririoLib.ENUM, the maker's shared enums, which can't be had here.
namespace AlririoLib.ENUM
{
    public enum MESSAGE_DIALOG_RESULT { OK, YES, CANCEL, NO }

    public enum MESSAGEBOX_SIZE { TWO_ROW, THREE_ROW, FOUR_ROW }

    public enum MESSAGEBOX_BUTTON { OK, OK_Cancel, Yes_No, MB_OK = OK }

    public enum MESSAGEBOX_ICON { OK, E, Ex, I, H, MB_ICONEXCLAMATION = Ex, MB_ICONINFORMATION = I }
}

// Stand-in for AlririoLib.TextResource.MyTextResource, the maker's text resources, which can't be
// had here: the English texts that the library shows.
namespace AlririoLib.TextResource
{
    public static class MyTextResource
    {
        public const string OK = "OK";
        public const string Cancel = "Cancel";
        public const string Yes = "Yes";
        public const string No = "No";
        public const string PasswordProtectionTitle = "Password Protection";
        public const string PasswordProtection = "Password protection";
        public const string Enabled = "Enabled";
        public const string Disabled = "Disabled";
        public const string CreatePassword = "Create Password";
        public const string ChangePassword = "Change Password";
        public const string RemovePassword = "Remove Password";
        public const string PasswordLength = "(4 to 12 characters)";
        public const string NewPassword = "New password:";
        public const string ConfirmNewPassword = "Confirm new password:";
        public const string OriginalPassword = "Original password:";
        public const string Password = "Password:";
        public const string PasswordHint = "Password hint";
        public const string PasswordNotMatch = "The passwords do not match.";
        public const string InvalidCharacter = "The password contains a character that is not allowed.";
        public const string ValidCharacterFormat = "Use letters, digits and . ; , = / - \\ [ ] only.";
        public const string PasswordCreated = "The password has been created.";
        public const string PasswordChanged = "The password has been changed.";
        public const string PasswordIsIncorrect = "The password is incorrect.";
        public const string WrongPassword = "Wrong Password";
        public const string PasswordRemoved = "The password has been removed.";
        public const string PasswordRemovedCaption = "Remove Password";
    }
}

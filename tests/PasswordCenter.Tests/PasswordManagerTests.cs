/*
 * Tests the static PasswordManager against an empty registry store for each test. It checks which
 * OpResult each broken rule gives on create and change, and that a failed call leaves the stored
 * password as it was. It also checks that PDATA and HDATA hold something other than the plain
 * text, and that RemovePassword empties the store.
 */
using Microsoft.Win32;
using Xunit;
using static PasswordCenter.PasswordManager;

namespace PasswordCenter.Tests
{
    public class PasswordManagerTests
    {
        public PasswordManagerTests()
        {
            TestSupport.ResetRegistry();
        }

        [Fact]
        public void CreateChecksEachRuleAndStoresEncrypted()
        {
            // Each failing case breaks just one rule: lengths 3 and 13 fall on either side of 4 to
            // 12, the space is a character that is not allowed, and abcd against abce fails only
            // the match check.
            Assert.Equal(OpResult.INVALID_LENGTH, CreateNewPassword("abc", "abc", "hint", true));
            Assert.Equal(OpResult.INVALID_LENGTH, CreateNewPassword("abcdefghijklm", "abcdefghijklm", "hint", true));
            Assert.Equal(OpResult.INVALID_CHARACTER, CreateNewPassword("abc d", "abc d", "hint", true));
            Assert.Equal(OpResult.PASSWORD_INCONSISTENCY, CreateNewPassword("abcd", "abce", "hint", true));
            Assert.False(PasswordHintExists(Target.PASSWORD));

            // This 12-character password sits at the upper limit and uses every allowed symbol.
            // The lowercase variant failing shows that the check is case-sensitive.
            Assert.Equal(OpResult.OK, CreateNewPassword("Ab1.;,=/-\\[]", "Ab1.;,=/-\\[]", "my hint", true));
            Assert.Equal("Ab1.;,=/-\\[]", ReadPasswordHint(Target.PASSWORD));
            Assert.Equal("my hint", ReadPasswordHint(Target.HINT));
            Assert.True(PasswordHintExists(Target.HINT));
            Assert.True(IsPasswordCorrect("Ab1.;,=/-\\[]"));
            Assert.False(IsPasswordCorrect("ab1.;,=/-\\[]"));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TestSupport.FrameworkKey))
            {
                Assert.NotEqual("Ab1.;,=/-\\[]", key.GetValue("PDATA"));
                Assert.NotEqual("my hint", key.GetValue("HDATA"));
            }
        }

        [Fact]
        public void ChangeNeedsTheOriginalPasswordAndRemoveEmptiesTheStore()
        {
            CreateNewPassword("first1", "first1", "one", true);
            // The new entries here are valid, so PASSWORD_WRONG can only come from the empty or
            // wrong original password.
            Assert.Equal(OpResult.PASSWORD_WRONG, ChangePassword("", "second2", "second2", "two", true));
            Assert.Equal(OpResult.PASSWORD_WRONG, ChangePassword("first2", "second2", "second2", "two", true));
            // With the right original password, the new entries are held to the same rules as on
            // create.
            Assert.Equal(OpResult.INVALID_LENGTH, ChangePassword("first1", "sec", "sec", "two", true));
            Assert.Equal(OpResult.PASSWORD_INCONSISTENCY, ChangePassword("first1", "second2", "second3", "two", true));
            Assert.Equal("first1", ReadPasswordHint(Target.PASSWORD));

            Assert.Equal(OpResult.OK, ChangePassword("first1", "second2", "second2", "two", true));
            Assert.True(IsPasswordCorrect("second2"));
            Assert.Equal("two", ReadPasswordHint(Target.HINT));

            RemovePassword();
            Assert.False(PasswordHintExists(Target.PASSWORD));
            Assert.False(PasswordHintExists(Target.HINT));
            // After removal no password is accepted, not even an empty one.
            Assert.False(IsPasswordCorrect(""));
            // Removing from an empty store is no error.
            RemovePassword();
        }
    }
}

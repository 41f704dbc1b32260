/*
 * Holds a user's name, email and login environment, and derives display initials and a full name
 * from whichever of these are present. It falls back from both names, to a single name, to the
 * email.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class UserInfo
{
    public UserInfo(
        string firstName,
        string lastName,
        string email,
        EnvironmentVersion loggedInEnvironment,
        bool? isEmailVerified = null)
    {
        FirstName = firstName;
        LastName = lastName;
        Email = email;
        IsEmailVerified = isEmailVerified;
        LoggedInEnvironment = loggedInEnvironment;
    }

    public string FirstName { get; init; }

    public string LastName { get; init; }

    public string Email { get; init; }

    public bool? IsEmailVerified { get; init; }

    /// <summary>
    /// Not set by the constructor, so it stays false unless given in an object initializer.
    /// </summary>
    public bool IsLoggedInAssistant { get; init; }

    public EnvironmentVersion LoggedInEnvironment { get; init; }

    public string GetUserShortName()
    {
        var initials = GetUserInitials();
        // Empty or null initials become null, and others are uppercased: first name "x" and last
        // name "y" give "XY".
        return !string.IsNullOrEmpty(initials) ? initials.ToUpperInvariant() : null;
    }

    public string GetUserInitials()
    {
        if (!string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName))
        {
            return FirstName.Substring(0, 1) + LastName.Substring(0, 1);
        }

        if (!string.IsNullOrWhiteSpace(FirstName))
        {
            // When only one name is set, its first two characters are used, or the whole name if
            // it has a single character.
            return FirstName.Length == 1 ? FirstName : FirstName.Substring(0, 2);
        }

        if (!string.IsNullOrWhiteSpace(LastName))
        {
            return LastName.Length == 1 ? LastName : LastName.Substring(0, 2);
        }

        if (string.IsNullOrWhiteSpace(Email))
        {
            return null;
        }

        // Takes the part before '@' and the first letters of its first two dot-separated pieces: a
        // local part "ab.cd" gives "ac", one without a dot gives one letter, and an empty piece
        // contributes nothing.
        var emailSplit = Email.Split('@')[0].Split('.');
        var firstEmailInitial = emailSplit.Length > 0 ? emailSplit[0].Length > 0 ? emailSplit[0].Substring(0, 1) : string.Empty : string.Empty;
        var secondEmailInitial = emailSplit.Length > 1 ? emailSplit[1].Length > 0 ? emailSplit[1].Substring(0, 1) : string.Empty : string.Empty;
        return firstEmailInitial + secondEmailInitial;
    }

    public string GetUserFullName()
    {
        if (!string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName))
        {
            return FirstName + " " + LastName;
        }

        if (!string.IsNullOrWhiteSpace(FirstName))
        {
            return FirstName;
        }

        if (!string.IsNullOrWhiteSpace(LastName))
        {
            return LastName;
        }

        // Falls back to the part of the email before '@' when neither name is set.
        if (!string.IsNullOrEmpty(Email))
        {
            return Email.Split('@')[0];
        }
        return null;
    }
}

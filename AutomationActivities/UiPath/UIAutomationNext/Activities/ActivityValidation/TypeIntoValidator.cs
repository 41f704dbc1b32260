/*
 * Adds Type Into warnings on top of TargetWithInputModeValidator. The DelayBetweenKeys range is
 * checked whether or not auto verification is on. The remaining checks run only with auto
 * verification: EmptyFieldMode None, text containing special keys that IsSpecialKeyWarningRequired
 * flags, and targets that aren't purely selector based.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class TypeIntoValidator : TargetWithInputModeValidator
{
    public TypeIntoValidator(UiPath.UIAutomationNext.Contracts.ISelectorService selectorService)
        : base(selectorService)
    {
    }

    protected override IEnumerable<ActivityValidationMessage> Validate(ITargetWithInputMode withInputMode)
    {
        // Assumes the caller passes an NTypeInto; any other implementation throws
        // InvalidCastException here.
        var typeInto = (NTypeInto)withInputMode;

        // Only a value TryGetValue can read is checked. The bounds are inclusive, so 1 passes and
        // 1.5 warns.
        if (typeInto.DelayBetweenKeys.TryGetValue(PropertySettings.Property.DelayBetweenKeys.Key, out double delayBetweenKeys)
            && !IsValidDelayBetweenKeys(delayBetweenKeys))
        {
            yield return ActivityValidationMessage.Warning($"{string.Format(UiPath_UIAutomationNext.PropertyInvalidValue, "DelayBetweenKeys")} {string.Format(UiPath_UIAutomationNext.ValueMustBeBetweenThisAndThat, 0, 1)}");
        }

        // Without auto verification the iterator ends after the delay check.
        if (!typeInto.VerifyOptions.IsAutoVerify())
        {
            yield break;
        }

        // validate Type Into - if auto verification modes is not None => warn if Empty Field mode is None
        if (typeInto.EmptyFieldMode.TryGetValue(PropertySettings.Property.EmptyFieldMode.Key, out NEmptyFieldMode emptyFieldMode)
            && emptyFieldMode == NEmptyFieldMode.None)
        {
            yield return ActivityValidationMessage.Warning(string.Format(UiPath_UIAutomationNext.EmptyFieldNoneAutoVerificationWarning,
                UiPath_UIAutomationNext.PropertyClearBefore, UiPath_UIAutomationNext.EmptyFieldModeNone));
        }

        // validate Type Into - text argument contains special key and the Auto Verify is not None => warn
        if (typeInto.Text.TryGetInArgumentValue(out string text) && IsSpecialKeyWarningRequired(text))
        {
            yield return ActivityValidationMessage.Warning(UiPath_UIAutomationNext.AutoVerificationSpecialKeys);
        }

        // validate Type Into - Auto Verify is not None but the target is not only using selectors => warn
        if (typeInto.Target?.IsSelfSelectorBased() == false)
        {
            // Reached only for a non-null Target whose IsSelfSelectorBased returns false; a null
            // Target gives no warning.
            yield return ActivityValidationMessage.Warning(UiPath_UIAutomationNext.AutoVerificationNonSelectorTarget);
        }
    }

    /// <summary>
    /// Scans tokens from last to first, and null, empty or whitespace input returns false. Trailing
    /// non-printable special keys are skipped. The first token of any other kind sets
    /// ignoreWarning, after which any earlier special key returns true, and a printable special key
    /// anywhere returns true. Example: text then Tab gives false, because Tab is skipped and text
    /// ends the loop. Tab then text gives true, because text sets the flag and Tab then returns.
    /// </summary>
    internal static bool IsSpecialKeyWarningRequired(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return false;
        }

        var tokens = SpecialKeyHelper.Split(input).ToArray();
        var ignoreWarning = false;
        for (int i = tokens.Length - 1; i >= 0; i--)
        {
            if (tokens[i] is SpecialKeyTokenInfo specialKeyTokenInfo)
            {
                if (!ignoreWarning && IsNonPrintable(specialKeyTokenInfo.SpecialKey))
                {
                    continue;
                }

                return true;
            }
            else
            {
                ignoreWarning = true;
            }
        }

        return false;
    }

    // test key modifiers
    private static bool IsNonPrintable(SpecialKey key) => key switch
    {
        SpecialKey.LeftCommand or
        SpecialKey.RightCommand or
        SpecialKey.ContextMenu or
        SpecialKey.Alt or
        SpecialKey.RightAlt or
        SpecialKey.LeftAlt or
        SpecialKey.Insert or
        SpecialKey.Delete or
        SpecialKey.LeftControl or
        SpecialKey.RightControl or
        SpecialKey.Tab or
        SpecialKey.Fn or
        SpecialKey.Shift or
        SpecialKey.LeftShift or
        SpecialKey.RightShift or
        SpecialKey.RightControl or
        SpecialKey.Ctrl or
        SpecialKey.LeftWin or
        SpecialKey.RightWin or
        SpecialKey.Win => true,
        _ => false,
    };

    private static bool IsValidDelayBetweenKeys(double delayBetweenKeys)
        => delayBetweenKeys >= 0 && delayBetweenKeys <= 1;
}

/*
 * Copies a System.Drawing.Color's four channel bytes, alpha included, into a plain record whose R,
 * G, B and A properties can be serialized.
 */
using System.Drawing;
using System.Text.Json.Serialization;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal record ColorDto
{
    public byte R { get; set; }
    public byte G { get; set; }
    public byte B { get; set; }
    public byte A { get; set; }
    
    public static ColorDto FromColor(Color color) => new()
    {
        R = color.R, G = color.G, B = color.B, A = color.A
    };
}

// Stand-in for the host CAD program's API: command registration and distance parsing.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    [Flags]
    public enum CommandFlags { Modal = 0, UsePickSet = 1, Redraw = 2 }

    /// <summary>Marks a static method that the host runs when its global name is typed.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string group, string globalName, string localName, CommandFlags flags)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }

    public static class Converter
    {
        // Feet and inches ("2'-6.5\"") for Engineering, with a fraction ("2'-6 1/2\"") for
        // Architectural; a whole number with a fraction ("6 1/2") for Fractional.
        static readonly Regex engineering = new Regex("^(?:(\\d+(?:\\.\\d*)?)')?-?(?:(\\d+(?:\\.\\d*)?)\"?)?$");
        static readonly Regex architectural = new Regex("^(?:(\\d+)')?-?(?:(\\d+)(?:\\s+|-|\"?$))?(?:(\\d+)/(\\d+)\"?)?$");
        static readonly Regex fractional = new Regex("^()(?:(\\d+)(?:\\s+|$))?(?:(\\d+)/(\\d+))?$");

        /// <summary>Parses text in the given format; throws FormatException when it does not parse.</summary>
        public static double StringToDistance(string text, DistanceUnitFormat format)
        {
            string s = text.Trim();
            if (format == DistanceUnitFormat.Scientific || format == DistanceUnitFormat.Decimal)
                return double.Parse(s, format == DistanceUnitFormat.Scientific ? NumberStyles.Float
                    : NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                    CultureInfo.InvariantCulture);
            Match m = (format == DistanceUnitFormat.Engineering ? engineering
                : format == DistanceUnitFormat.Architectural ? architectural : fractional).Match(s);
            if (s.Length == 0 || !m.Success)
                throw new FormatException(text);
            double value = Number(m.Groups[1]) * 12 + Number(m.Groups[2]);
            if (m.Groups.Count > 3 && m.Groups[3].Success)
            {
                if (Number(m.Groups[4]) == 0.0)
                    throw new FormatException(text);
                value += Number(m.Groups[3]) / Number(m.Groups[4]);
            }
            return value;
        }

        static double Number(Group g)
        {
            return g.Success && g.Length > 0 ? double.Parse(g.Value, CultureInfo.InvariantCulture) : 0.0;
        }
    }
}

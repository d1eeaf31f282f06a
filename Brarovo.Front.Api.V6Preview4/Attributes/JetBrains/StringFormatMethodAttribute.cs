/*
 * Defines a sealed attribute that stores the given format parameter name as passed, null included,
 * and exposes it read-only.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Attributes.JetBrains
{
  public sealed class StringFormatMethodAttribute : Attribute
  {
    public StringFormatMethodAttribute(string formatParameterName)
    {
      FormatParameterName = formatParameterName;
    }

    public string FormatParameterName { get; }
  }
}

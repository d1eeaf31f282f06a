/*
 * Defines a class-only attribute, allowed once per class, that stores one integer module id from
 * its constructor.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Attributes
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class PluginLicenseModuleIdAttribute : Attribute
  {
    public PluginLicenseModuleIdAttribute(int moduleId)
    {
      ModuleId = moduleId;
    }

    public int ModuleId { get; }
  }
}

/*
 * Defines a sealed attribute with no members; lacking AttributeUsage, it fits any target, once
 * each.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Attributes.JetBrains
{
  public sealed class CanBeNullAttribute : Attribute
  {
  }
}

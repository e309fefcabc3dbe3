/*
 * Parameterless field-only marker, tagged Skip, holding no state.
 */
namespace Eclr
{
  using System;

  [AttributeUsage(AttributeTargets.Field)]
  [Skip]
  public class RetainAttribute : Attribute {
    public RetainAttribute() {
    }
  }
}

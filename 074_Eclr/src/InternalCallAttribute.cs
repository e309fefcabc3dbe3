//--------------------------------------------------------------------
// FILE : InternalCallAttribute.cs
// PRJ : ECLR
// AREA : ECLR-Gc-Edition
// TITLE : common attributes shared between corlib and kernel
//--------------------------------------------------------------------
namespace Eclr
{
  using System;

  /// <summary>
  /// Marks methods whose bodies are supplied by the runtime kernel, so the managed body is a
  /// placeholder.
  /// </summary>
  [Skip]
  [AttributeUsage(AttributeTargets.Method)]
  public class InternalCallAttribute : Attribute {
    /// <summary>
    /// Takes no arguments; applying the attribute is the only signal.
    /// </summary>
    public InternalCallAttribute() {
    }
  }
}

using System;

namespace ASCOM.Giotto
  {
  /// <summary>
  /// The name under which a driver class is served to the clients.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
  public sealed class ServedClassNameAttribute : Attribute
    {
    public ServedClassNameAttribute(string servedClassName) {
      DisplayName = servedClassName;
      }

    public string DisplayName { get; private set; }
    }

  /// <summary>
  /// The base class of the served drivers. A COM local server counts their objects through it;
  /// there is no such server here, so it holds nothing.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class ReferenceCountedObjectBase
    {
    }
  }

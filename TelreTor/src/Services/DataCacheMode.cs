/*
 * Two cache modes; Immediate has value zero and is the default.
 */
using System.Collections.Generic;

namespace TelreTor.Services
{
  public enum DataCacheMode
  {
    Immediate,
    Queue
  }
}

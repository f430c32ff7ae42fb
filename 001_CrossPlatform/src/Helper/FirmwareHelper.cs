/*
 * Accepts a firmware filename only when its extension is .bin in any letter case; null or empty
 * names are rejected.
 */
using System;

namespace BLEApp.CrossPlatform.Helper
{
  public abstract class FirmwareHelper
  {
    public static bool ValidateBinaryFilename(string filename)
    {
      if (string.IsNullOrEmpty(filename))
      {
        return false;
      }

      bool isBinary = false;

      if (System.IO.Path.GetExtension(filename).ToLower() == ".bin")
      {
        isBinary = true;
      }

      return isBinary;
    }
  }
}

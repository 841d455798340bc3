/*
 * A StringWriter that reports UTF-8, so XML written through it declares UTF-8 instead of the
 * default UTF-16; also a serializable sync-interval setting.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

using UnityEngine;

using galrerel;

public class Utf8StringWriter : StringWriter
{
    public override Encoding Encoding
    {
        get { return Encoding.UTF8; }
    }
}

[System.Serializable]
public class CloudStorageInformation
{
    public int cloudStorageSyncInterval;
}

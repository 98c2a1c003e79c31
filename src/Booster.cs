using System;

/// <summary>
/// A booster of the data files.
/// </summary>
[Serializable]
public class Booster : CImageEntity
{
}

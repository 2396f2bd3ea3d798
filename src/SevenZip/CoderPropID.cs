namespace SevenZip
{
  /// <summary>
  /// Identifiers of the properties passed to <see cref="ISetCoderProperties.SetCoderProperties"/>.
  /// The value of each id is given in the matching slot of the properties array.
  /// </summary>
  public enum CoderPropID
  {
    /// <summary>
    /// Dictionary size in bytes (int).
    /// </summary>
    DictionarySize,
    /// <summary>
    /// Number of position state bits, pb (int).
    /// </summary>
    PosStateBits,
    /// <summary>
    /// Number of literal context bits, lc (int).
    /// </summary>
    LitContextBits,
    /// <summary>
    /// Number of literal position bits, lp (int).
    /// </summary>
    LitPosBits,
    /// <summary>
    /// Number of fast bytes (int).
    /// </summary>
    NumFastBytes,
    /// <summary>
    /// Match finder name, e.g. "BT4" (string).
    /// </summary>
    MatchFinder,
    /// <summary>
    /// Compression mode (int).
    /// </summary>
    Algorithm,
    /// <summary>
    /// Whether an end marker is written (bool).
    /// </summary>
    EndMarker
  };
}

namespace SevenZip
{
  /// <summary>
  /// Provides the method that should be called if cancelling of the coder
  /// operations or tracking its progress is required.
  /// </summary>
	public interface ICodeProgress
	{
    /// <summary>
    /// Callback progress function.
    /// </summary>
    /// <param name="inSize">
    /// input size. -1 if unknown.
    /// </param>
    /// <param name="outSize">
    /// output size. -1 if unknown.
    /// </param>
    /// <remarks>
    /// If implemeted, called many times during between method call.
    /// </remarks>
    void SetProgress(long inSize, long outSize);
	};

  /// <summary>
  /// Provides the method that must set coder properties if supported.
  /// </summary>
  public interface ISetCoderProperties
  {
    /// <summary>
    /// Sets coder properties.
    /// </summary>
    /// <param name="propIDs">
    /// The arrays of propirty identificators.
    /// </param>
    /// <param name="properties">
    /// The array of property values.
    /// <see cref="System.Array"/>.
    /// </param>
    /// <remarks>
    /// If implemeted, called many times during between method call.
    /// </remarks>
    void SetCoderProperties(CoderPropID[] propIDs,
      object[] properties);
  };

  /// <summary>
  /// Provides the method that must set the coder properties  necessary
  /// for the decoding if supported.
  /// </summary>
  public interface ISetDecoderProperties 
  { 
    /// <summary>
    /// Sets decoder properties.
    /// </summary>
    /// <param name="properties">
    /// The array of bytes presenting the properties.
    /// </param>
    void SetDecoderProperties(byte[] properties);
  }

  /// <summary>
  /// Provides the method that must write its coder properties if supported. 
  /// </summary>
	public interface IWriteCoderProperties
	{
    /// <summary>
    /// Writes coder properties to outStream.
    /// </summary>
    /// <param name="outStream">
    /// The stream to write the properties to.
    /// </param>
    /// <remarks>
    /// If implemeted, called many times during between method call.
    /// <c>SetCoderProperties</c> method affect result written by this method.
    /// </remarks>
    void WriteCoderProperties(System.IO.Stream outStream);
  };
}

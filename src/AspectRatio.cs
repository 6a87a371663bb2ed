/// <summary>
/// Screen proportion categories; TrackController shifts its buttons for Ratio169 and Ratio32.
/// </summary>
public enum AspectRatio { Ratio43, Ratio32, Ratio169, RatioUnset };

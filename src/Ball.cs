/// <summary>
/// A coloured ball of a chain; the special balls derive from it.
/// </summary>
public class Ball : BallSequenceElement {
}

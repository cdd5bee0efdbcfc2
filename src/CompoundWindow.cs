/// <summary>
/// Combines 2 separate windows into one.
/// </summary>
public class CompoundWindow : Window
{
    public Window first;
    public Window second;
    /// <summary>
    /// When false, Hide and HideForced leave the first window up and close only the second; Show
    /// always shows both, first then second.
    /// </summary>
    public bool hideFirst;

    public override void Show()
    {
        first.Show();
        second.Show();
    }

    public override void Hide()
    {
        if (hideFirst)
            first.Hide();

        second.Hide();
    }

    public override void HideForced()
    {
        if (hideFirst)
            first.HideForced();
            
        second.HideForced();
    }
}

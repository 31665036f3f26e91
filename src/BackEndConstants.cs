/// <summary>
/// An empty class whose only member is a parameterless constructor with an empty body.
/// </summary>
public class BackEndConstants {

    public BackEndConstants ()
    {

    }

}

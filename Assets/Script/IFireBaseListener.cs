/*
 * Listener contract for Firebase Realtime Database events: a value change, and a child being
 * added, changed, removed or moved, each with its sender and event arguments.
 */
using Firebase.Database;

public interface IFireBaseListener
{
    void OnValueChanged(object sender, ValueChangedEventArgs e);

    void OnChildAdded(object sender, ChildChangedEventArgs e);

    void OnChildChanged(object sender, ChildChangedEventArgs e);

    void OnChildRemoved(object sender, ChildChangedEventArgs e);

    void OnChildMoved(object sender, ChildChangedEventArgs e);
}

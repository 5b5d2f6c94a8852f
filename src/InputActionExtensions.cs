using UnityEngine.InputSystem;

// InputAction.IsPressed and InputAction.WasPressed were deprecated then reintroduced for a small period
// I'm just going to add these as extensions for maximum convenience. 

public static class InputActionExtensions
{
    public static bool IsPressed(this InputAction inputAction)
    {
        // Any positive value counts as pressed, so analog triggers register as soon as they are
        // lightly moved.
        return inputAction.ReadValue<float>() > 0f;
    }

    public static bool WasPressedThisFrame(this InputAction inputAction)
    {
        // triggered is true only on the frame the action fired, and the value check separates a
        // press from a release.
        return inputAction.triggered && inputAction.ReadValue<float>() > 0f;
    }

    public static bool WasReleasedThisFrame(this InputAction inputAction)
    {
        // This relies on triggered also firing on release, which depends on how the action is set
        // up.
        return inputAction.triggered && inputAction.ReadValue<float>() == 0f;
    }
}

using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Public and parameterless so a UI Button's OnClick can call it.
    /// </summary>
    public void PP__PrivacyPolicy()
    {
        Application.OpenURL("");
    }
}

using UnityEngine;

/// <summary>
/// Splash screen that opens the main menu after one second.
/// </summary>
public class LoadingUI : MonoBehaviour
{
    private void Start()
    {
        Invoke("yanshi", 1.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void yanshi()
    {
        UIController.Instance.OpenUI(UIType.Directory);
    }

}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty MonoBehaviour; both Unity callbacks have no body.
/// </summary>
public class BalanceHistory : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

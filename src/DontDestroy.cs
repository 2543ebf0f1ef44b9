using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        // DontDestroyOnLoad only keeps root objects, so this must sit at the hierarchy root.
        DontDestroyOnLoad(gameObject);
    }
     void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

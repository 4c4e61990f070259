// Stand-in for the third-party Unity asset's Native2DLayerScaler, outside code that can't be had
// here. It scales nothing; it keeps its enabled state for the code that switches it off.
using UnityEngine;

public class Native2DLayerScaler : MonoBehaviour
{
}

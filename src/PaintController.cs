using UnityEngine;

/// <summary>
/// Painting mode's controller: GameController turns it on and off with painting.
/// </summary>
public class PaintController : MonoBehaviour 
{
}

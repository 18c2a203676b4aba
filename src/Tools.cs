using UnityEngine;

/// <summary>
/// The place of a transform that TrenTool replaces: world position, local rotation and scale, and its parent.
/// </summary>
internal class Tools
{
    public Vector3 pos;
    public Quaternion rot;
    public Vector3 sca;
    public Transform parent;

    public Tools(Vector3 pos, Quaternion rot, Vector3 sca, Transform parent)
    {
        this.pos = pos;
        this.rot = rot;
        this.sca = sca;
        this.parent = parent;
    }
}

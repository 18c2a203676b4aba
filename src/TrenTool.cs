/*
 * Editor helper run from the component's context menu. Each direct child whose name contains old_
 * has its world position, local rotation and scale recorded, then is deactivated. One copy of new_
 * per record is then created under parent and named new_'s name plus the index.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrenTool : MonoBehaviour
{
    [SerializeField]
    string old_;
    [SerializeField]
    Transform new_;
    [SerializeField]
    Transform parent;

    [ContextMenu("SetUp")]
    public void SetUp()
    {
        List<Tools> _Tools = new List<Tools>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).name.Contains(old_))
            {
                Transform t = this.transform.GetChild(i);

                Tools tools = new Tools( t.position,t.localRotation,t.localScale,t.parent);

                _Tools.Add(tools);
                t.gameObject.SetActive(false);

            }

        }

        for(int i = 0; i < _Tools.Count; i++)
        {
            Transform go = Instantiate(new_);
            // Position is set after parenting and is in world space, while rotation and scale are
            // local to parent.
            go.SetParent(parent);
            go.position = _Tools[i].pos;
            go.localRotation = _Tools[i].rot;
            go.localScale = _Tools[i].sca;
            go.name = new_.name + "_" + i;

        }

    }
}

/*
 * Provides static helpers that act on a GameObject or a node found relative to it, plus read-only
 * passthroughs for Application paths. Each Set method resolves its target the same way. It does
 * nothing when the object, the target or the needed component is missing. FindComponents and
 * DumpTree walk the whole hierarchy depth-first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class UnityProxy
{
    public static string dataPath        { get { return Application.dataPath;        } }
    public static string streamingAssetsPath { get { return Application.streamingAssetsPath; } }
    public static string persistentDataPath  { get { return Application.persistentDataPath;  } }
    public static string unityVersion    { get { return Application.unityVersion;    } }

    /// <summary>
    /// childName selects the target in the same way for every Set method. Null or empty means go
    /// itself, and the literal "parent" means its parent, which a root object lacks. Anything else
    /// is a Transform.Find path such as "Panel/Button", searched only below go.
    /// </summary>
    public static void SetGameObjectActive(GameObject go, string childName, bool active)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            target.gameObject.SetActive(active);
        }
    }

    public static void SetGameObjectLocalMoveTo(GameObject go, string childName, float x, float y, float z)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            target.localPosition = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// Adds the offset to the current local position; for example, (1, 2, 0) moved by (0.5, 0, 0)
    /// becomes (1.5, 2, 0).
    /// </summary>
    public static void SetGameObjectLocalMoveBy(GameObject go, string childName, float x, float y, float z)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            Vector3 pos = target.localPosition;
            target.localPosition = new Vector3(pos.x + x, pos.y + y, pos.z + z);
        }
    }

    public static void SetGameObjectLocalScaleTo(GameObject go, string childName, float x, float y, float z)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            target.transform.localScale = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// Adds to the scale rather than multiplying it, so (1, 1, 1) with (0.5, 0.5, 0) becomes (1.5,
    /// 1.5, 1). A negative argument can shrink or flip an axis.
    /// </summary>
    public static void SetGameObjectLocalScaleBy(GameObject go, string childName, float x, float y, float z)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            Vector3 scale = target.localScale;
            target.localScale = new Vector3(scale.x + x, scale.y + y, scale.z + z);
        }
    }

    public static void SetButtonInteractable(GameObject go, string childName, bool interactable)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            // Only a Button on the target itself is changed; its children are not searched.
            Button btn = target.GetComponent<Button>();
            if (btn != null)
            {
                btn.interactable = interactable;
            }
        }
    }

    public static void SetImage(GameObject go, string childName, string imageName)
    {
        if (go == null) return;
        Transform target;
        if (string.IsNullOrEmpty(childName))
        {
            target = go.transform;
        }
        else if (childName.Equals("parent"))
        {
            target = go.transform.parent;
        }
        else
        {
            target = go.transform.Find(childName);
        }
        if (target != null)
        {
            Image img = target.GetComponent<Image>();
            if (img != null)
            {

            }
        }
    }

    /// <summary>
    /// Collects matches in pre-order: the root's own components first, then each child subtree in
    /// sibling order. Inactive objects are included because the walk follows transforms, not active
    /// state.
    /// </summary>
    public static List<T> FindComponents<T>(GameObject go)
    {
        List<T> ret = new List<T>();
        if (go == null) return ret;
        _findComponents(go.transform, ret);
        return ret;
    }

    private static void _findComponents<T>(Transform tf, List<T> list)
    {
        if (tf == null) return;
        T[] comps = tf.GetComponents<T>();
        if (comps != null)
        {
            foreach(T tm in comps)
            {
                list.Add(tm);
            }
        }
        int childCnt = tf.childCount;
        for (int i = 0; i < childCnt;i++)
        {
            _findComponents(tf.GetChild(i), list);
        }
    }

    /// <summary>
    /// Each line is also logged as it is built. The returned string starts with "dumpTree:" and a
    /// newline and has no trailing newline, because a newline is added only before each child.
    /// </summary>
    public static string DumpTree(GameObject go)
    {
        if (go == null) return "dumpTree: null";
        StringBuilder strb = new StringBuilder("dumpTree:");
        Debug.Log("dumpTree:");
        strb.AppendLine();
        _dumpTree(go.transform, strb);
        return strb.ToString();
    }

    private static void _dumpTree(Transform tf, StringBuilder sb, int level=0)
    {
        if (tf == null) return;
        StringBuilder line = new StringBuilder();
        // Indentation is two dashes per level, so a grandchild named Icon prints as "----Icon -
        // [active:True]".
        if (level > 0)
        {
            for (int i = 0; i < level * 2; i++)
            {
                line.Append("-");
            }
        }
        // activeSelf reports the object's own flag, so a child can show True under an inactive
        // parent.
        line.Append(tf.name).Append(" - [active:").Append(tf.gameObject.activeSelf.ToString()).Append("]");
        string str = line.ToString();
        Debug.Log(str);
        sb.Append(str);
        int childCnt = tf.childCount;
        for (int i = 0; i < childCnt; i++)
        {
            sb.AppendLine();
            _dumpTree(tf.GetChild(i), sb, level+1);
        }
    }
}

/*
 * A named, numbered action as authored in the editor: an ID, an icon and an ordered list of
 * ActionBit steps, which HumanActionDictionary_BHV turns into a RawAction keyed by elemenName. The
 * copy constructor clones each step, so the copy's steps can be edited independently while the
 * icon texture stays shared.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class LabeledAction
{
    [SerializeField]
    public uint ID;

    [SerializeField]
    public Texture2D icon;

    [SerializeField]
    public string elemenName = string.Empty;

    [SerializeField]
    public List<ActionBit> content = new List<ActionBit>();

    public LabeledAction()
    {
        //elementname 
        this.elemenName = string.Empty;
        this.ID = 0;

        this.icon = null;

        // content list
        this.content = new List<ActionBit>();
    }

    public LabeledAction(LabeledAction newElement)
    {
        //elementname 
        this.elemenName = newElement.elemenName;
        this.ID = newElement.ID;

        this.icon = newElement.icon;

        // content list
        this.content = new List<ActionBit>();
        for (int i = 0; i < newElement.content.Count; ++i)
        {
            this.content.Add(new ActionBit(newElement.content[i]));
        }
    }
}

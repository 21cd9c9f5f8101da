/*
 * Serializable link from a base node's named port to a target node, both referenced by Guid.
 */
using UnityEngine;
[System.Serializable]
public class NodeLinkData
{
    public string BaseNodeGuid;
    public string PortName;
    public string TargetNodeGuid;

}

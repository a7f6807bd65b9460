/*
 * Walks a Transform hierarchy breadth-first from a start node and passes each node to the Callback
 * event. The bool the Callback returns steers the walk: true continues into that node's children,
 * and false stops the walk so Visit returns that node. TransformComparer orders Transforms by hash
 * code so lists of them can be sorted and binary-searched.
 */
using UnityEngine;
using System.Collections.Generic;

public class BFSVisitor : IVisitor {
    public event VisitorCallback Callback;

    public Transform Visit(Transform node) {
        Queue<Transform> bfs = new Queue<Transform>();
        Transform visitingNode = null;

        bfs.Enqueue(node);
        while (bfs.Count > 0) {
            visitingNode = bfs.Dequeue();

            // With no subscriber, nothing is enqueued after the root, so Visit returns null. With
            // several subscribers, only the last delegate's return value counts.
            if (Callback != null) {
                if (Callback(visitingNode)) {
                    // Not found : Add child node and execute BFS
                    for (int i = 0; i < visitingNode.childCount; i++) {
                        bfs.Enqueue(visitingNode.GetChild(i));
                    }
                } else {
                    return visitingNode;
                }
            }
        }
        return null;
    }
}

/// <summary>
/// Transformのcomparer.
/// BinarySearchが内部でIComparable.CompareTo呼び出しているので
/// MonoBehaviourのcompareToに依存していることになる (Debug Mode でArgumentExceptionとなる)。
/// その為、CompareToをTransform用に実装する。
/// </summary>
public class TransformComparer : IComparer<Transform> {
    public TransformComparer()
    {
    }

    public int Compare(Transform left, Transform right)
    {
        // int.CompareTo is used here because subtracting two hash codes could overflow.
        return left.GetHashCode().CompareTo(right.GetHashCode());
    }

}

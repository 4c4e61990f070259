/*
 * Singly linked list node holding one MonoBase; nextNode starts null.
 */
using UnityEngine;

public class EventNode
{
    public MonoBase data;
    public EventNode nextNode;

    public EventNode(MonoBase Mono)
    {
        data = Mono;
        nextNode = null;
    }
}

/*
 * An empty class: it holds no state and its constructor does nothing.
 */
using UnityEngine;

public class ContainerTools
{
    public ContainerTools()
    {

    }
}

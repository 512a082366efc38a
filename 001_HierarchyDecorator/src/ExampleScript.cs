/*
 * Defines a MonoBehaviour with no members, so attaching it adds no behavior.
 */
using UnityEngine;

namespace HierarchyDecorator
{

    public class ExampleScript : MonoBehaviour {

    }

}

/*
 * Declares another empty MonoBehaviour; it holds no fields, methods or state.
 */
using UnityEngine;

namespace HierarchyDecorator {

    public class ExampleScript2 : MonoBehaviour {

    }

}

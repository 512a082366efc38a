/*
 * Declares an empty MonoBehaviour component with no fields, methods or runtime behavior.
 */
using UnityEngine;

namespace HierarchyDecorator {

    public class ExampleScriptWithIcon : MonoBehaviour {

    }

}

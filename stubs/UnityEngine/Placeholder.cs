namespace UnityEngine { internal class Placeholder { } }

namespace UnityEngine { public class MonoBehaviour {} }

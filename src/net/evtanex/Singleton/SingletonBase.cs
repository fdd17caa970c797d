/*
 * An abstract MonoBehaviour base that requires each subclass to implement Elect.
 */
using UnityEngine;

namespace net.evtanex.Singleton {

  public abstract class SingletonBase : MonoBehaviour
  {
    public abstract void Elect();
  }
}

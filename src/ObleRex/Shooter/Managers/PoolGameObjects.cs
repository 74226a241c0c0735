/*
 * An object pool that hands out the first inactive instance of goPrefab and creates a new one when
 * all are active. An object counts as free only while it is inactive, so callers must activate
 * what they take or they get it again on the next call. Disabling the pool destroys every instance
 * it registered.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ObleRex.Shooter.Managers
{
    public class PoolGameObjects : MonoBehaviour
    {
        public GameObject goPrefab;
        private List<GameObject> m_listGameObjects = new List<GameObject>();
        private List<GameObject> m_listTemp = new List<GameObject>();

        public List<GameObject> GetList
        {
            get
            {
                return m_listGameObjects;
            }
        }

        private void OnDisable()
        {
            
            // Entries already destroyed elsewhere are skipped.
            foreach (GameObject item in m_listGameObjects)
            {
                if (item)
                {
                    Destroy(item);
                }
                    
            }
            m_listGameObjects.Clear();
            m_listTemp.Clear();
        }

        public GameObject CreateNoActiveObject(Transform newParent = null)
        {
            // The instance is registered, so GetObject can hand it out whenever it is inactive.
            GameObject retValue = Instantiate<GameObject>(goPrefab);
            retValue.transform.SetParent(newParent == null ? transform : newParent);
            m_listGameObjects.Add(retValue);
            return retValue;
        }
        

        public GameObject GetObject (Transform newParent = null)
        {
            GameObject retValue = null;

            // Unity's overloaded null check catches destroyed objects. Copying the survivors
            // through the reusable m_listTemp drops those before the search.
            m_listTemp.Clear();
            foreach (GameObject item in m_listGameObjects)
            {
                if (item != null)
                {
                    m_listTemp.Add(item);
                }
            }

            m_listGameObjects.Clear();
            foreach (GameObject item in m_listTemp)
            {
                m_listGameObjects.Add(item);
            }

            foreach (GameObject item in m_listGameObjects)
            {
                if (item.activeSelf) continue;
                retValue = item;
                break;
            }

            if (retValue == null)
            {
                retValue = Instantiate<GameObject>(goPrefab);
                // newParent applies only to new instances; a reused object keeps its current
                // parent.
                retValue.transform.SetParent(newParent == null ? transform : newParent);
                m_listGameObjects.Add(retValue);
            }

            return retValue;
        }

        public GameObject GetObject(Vector3 position, Quaternion rotation, bool state, Transform newParent = null)
        {
            GameObject retValue = GetObject(newParent);
            retValue.transform.position = position;
            retValue.transform.rotation = rotation;
            // Passing state false returns the object still free, so the next GetObject may hand it
            // out again.
            retValue.SetActive(state);
            return retValue;
        }

        public int GetActiveObjects()
        {
            int count = 0;
            foreach (GameObject item in m_listGameObjects)
            {
                if (item != null && item.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }
}

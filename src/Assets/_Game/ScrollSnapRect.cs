/*
 * Pages through the shop's car models. Start takes the first child of the object's first child as
 * the page list and shows page 0. Next and previous move one page within the bounds, and every
 * move records the car shown and has the shop update its store.
 */
using UnityEngine;

// the shop's pages: one a car model, child index = car id
public class ScrollSnapRect : MonoBehaviour
{
    public int _currentPage;
    public GameObject lastCar;
    Transform pages;
    shop shopScript;

    void Start()
    {
        shopScript = GetComponent<shop>();
        pages = transform.GetChild(0).GetChild(0);
        showPage(0);
    }

    public void NextScreen()
    {
        if(_currentPage < pages.childCount - 1)
        {
            showPage(_currentPage + 1);
        }
    }

    public void PreviousScreen()
    {
        if(_currentPage > 0)
        {
            showPage(_currentPage - 1);
        }
    }

    void showPage(int page)
    {
        _currentPage = page;
        lastCar = pages.GetChild(page).gameObject;
        shopScript.updateStore();
    }
}

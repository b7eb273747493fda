using UnityEngine;

namespace UserInterface
{
    /// <summary>
    /// A message of up to five pages; page 0 shows first and OpenPage(n) shows page n alone.
    /// </summary>
    public class MessageUIBlock : BasicUIBlock
    {
        [SerializeField] protected GameObject _page0;
        [SerializeField] protected GameObject _page1;
        [SerializeField] protected GameObject _page2;
        [SerializeField] protected GameObject _page3;
        [SerializeField] protected GameObject _page4;

        public void OpenPage(int page)
        {
            var pages = new[] { _page0, _page1, _page2, _page3, _page4 };
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].SetActive(i == page);
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            OpenPage(0);
        }
    }
}

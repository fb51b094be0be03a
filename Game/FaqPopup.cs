    /*
     * On start, localizes every label in the popup and then fills the grid with one FaqCell per
     * loaded FAQ entry, in table order.
     */
    using UnityEngine;

    public class FaqPopup : PopupUI
    {
        public ScrollViewGrid m_grid;
    
        void Start()
        {
            var langLableList = UnityProxy.FindComponents<UILabel>(gameObject);
            LanguageHelper.AddonLanguageExt(langLableList);

            // Without a grid, labels are still localized but no cells are created.
            if (!m_grid)
                return;
            for (int i = 0; i < FaqTable.Datas.Count; i++)
            {
                var cellCom = Util.CreateObject<FaqCell>(m_grid.cacheTransform, m_grid.scrollViewItem);
                if ( cellCom )
                {
                    cellCom.Show( FaqTable.Datas[ i ] );
                }
            }
        }


    }

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DataModel;
using DataModelFrame;

namespace Example
{
    /// <summary>
    /// The example's host: keeps databases, regions, data sources and relations in memory and
    /// raises the model's events as they change. Each region keeps the XML that ModelView shows.
    /// Where a real host would open its own dialog or reach its server, it writes one line to the
    /// console naming the call and its arguments.
    /// </summary>
    public class MemoryHost : IDataModel, IModelViewControl
    {
        class Region
        {
            public string DbId, Id, Caption;
            public XmlDocument Doc;
        }
        class Source
        {
            public string DbId, Id, Caption;
            public DataSource Data;
        }
        class Relation
        {
            public string Id, Name, ParentId, ChildId;
        }

        public ModelView.ModelView View;
        private int next = 0;
        private Dictionary<string, string> dataBases = new Dictionary<string, string>();
        private List<Region> regions = new List<Region>();
        private Dictionary<string, Source> sources = new Dictionary<string, Source>();
        private Dictionary<string, Relation> relations = new Dictionary<string, Relation>();

        public event AddDataBaseEvent OnDataBaseAdded;
        public event AddRegionEvent OnRegionAdded;
        public event AddDataSouceEvent OnDataSourceAdded;
        public event AddDataSourceToRegion OnDataSourceAddedToRegion;
        public event AddAttributeToDataSource OnDataSourceAddedAttribute;
        public event AddRelationEvent OnRelationAdded;
        public event DataBaseModifiedEvent OnDataBaseModified;
        public event RegionModifiedEvent OnRegionModified;
        public event DataSourceModifiedEvent OnDataSourceModified;
        public event RelationModifiedEvent OnRelationModified;
        public event RemoveDataSourceFromRegionEvent OnRemoveDataSourceFromRegion;
        public event RemoveRelationFromRegionEvent OnRemoveRelationFromRegion;

        #region 示例模型
        /// <summary>
        /// Builds the sample model: one database, one region with three tables and one relation,
        /// and one view, one SQL and one procedure source.
        /// </summary>
        public void GetDataObjectsModel()
        {
            dataBases.Clear();
            regions.Clear();
            sources.Clear();
            relations.Clear();
            View.SetProgressInfo("value", 0);
            View.SetProgressInfo("max", 4);
            Step("读取数据库");
            string db = AddDataBase("示例数据库");
            string rg = AddRegion(db, "人事");
            Step("读取表");
            string dept = AddSource(db, 0, "部门");
            AddField(dept, "部门ID", true);
            AddField(dept, "部门名称", false);
            string emp = AddSource(db, 0, "员工");
            AddField(emp, "员工ID", true);
            AddField(emp, "部门ID", false);
            AddField(emp, "姓名", false);
            string pay = AddSource(db, 0, "工资");
            AddField(pay, "员工ID", true);
            AddField(pay, "月份", true);
            AddField(pay, "金额", false);
            AddTableToRegion(db, rg, dept, 30, 30);
            AddTableToRegion(db, rg, emp, 300, 30);
            AddTableToRegion(db, rg, pay, 300, 230);
            Step("读取关系");
            CreateRelation(dept, emp, 0);
            Step("读取视图、SQL和存储过程");
            AddSource(db, 3, "员工视图");
            AddSource(db, 2, "工资SQL");
            AddSource(db, 1, "计算工资");
        }

        private void Step(string name)
        {
            View.SetTaskName(name);
            View.SetProgressInfo("step", 1);
        }
        #endregion

        #region 新建
        private string NewId(string prefix)
        {
            next++;
            return prefix + next;
        }

        private string AddDataBase(string caption)
        {
            string id = NewId("db");
            dataBases.Add(id, caption);
            OnDataBaseAdded?.Invoke(id);
            return id;
        }

        private string AddRegion(string dbid, string caption)
        {
            Region region = new Region { DbId = dbid, Id = NewId("rg"), Caption = caption, Doc = new XmlDocument() };
            region.Doc.LoadXml("<region/>");
            regions.Add(region);
            OnRegionAdded?.Invoke(dbid, region.Id);
            return region.Id;
        }

        /// <summary>
        /// type: 0 table, 1 procedure, 2 SQL, 3 view.
        /// </summary>
        private string AddSource(string dbid, int type, string caption)
        {
            Source source = new Source { DbId = dbid, Id = NewId("ds"), Caption = caption };
            source.Data = type == 3 ? new ViewDataSource() : new DataSource();
            sources.Add(source.Id, source);
            OnDataSourceAdded?.Invoke(dbid, source.Id, type);
            return source.Id;
        }

        private void AddField(string dsid, string caption, bool isKey)
        {
            DataModel.Attribute attribute = new DataModel.Attribute();
            attribute.Caption = caption;
            attribute.IsPKey = isKey;
            sources[dsid].Data.Attributes.Add(attribute);
            OnDataSourceAddedAttribute?.Invoke(dsid, (sources[dsid].Data.Attributes.Count - 1).ToString());
        }

        /// <summary>
        /// A source created from a region node or the canvas is also placed in that region.
        /// </summary>
        private void AddSource(string dbid, string rgid, int type, string caption)
        {
            string id = AddSource(dbid, type, caption + (next + 1));
            if (rgid == null)
                return;
            int count = FindRegion(dbid, rgid).Doc.SelectNodes("/region/datasource").Count;
            AddTableToRegion(dbid, rgid, id, 20 + 30 * count, 20 + 30 * count);
        }

        public void CreateDataBase() { AddDataBase("数据库" + (next + 1)); }
        public void CreateRegion(string dbid) { AddRegion(dbid, "区域" + (next + 1)); }
        public void CreateTable(string dbid) { AddSource(dbid, null, 0, "新表"); }
        public void CreateTable(string dbid, string rgid) { AddSource(dbid, rgid, 0, "新表"); }
        public void CreateView(string dbid) { AddSource(dbid, null, 3, "新视图"); }
        public void CreateView(string dbid, string rgid) { AddSource(dbid, rgid, 3, "新视图"); }
        public void CreateSQL(string dbid) { AddSource(dbid, null, 2, "新SQL"); }
        public void CreateSQL(string dbid, string rgid) { AddSource(dbid, rgid, 2, "新SQL"); }
        public void CreateProcedure(string dbid) { AddSource(dbid, null, 1, "新存储过程"); }
        public void CreateProcedure(string dbid, string rgid) { AddSource(dbid, rgid, 1, "新存储过程"); }
        public void CreateAttribute(string dsid) { AddField(dsid, "新字段" + (sources[dsid].Data.Attributes.Count + 1), false); }

        /// <summary>
        /// Takes the attribute from the source that holds it and adds it to dsid.
        /// </summary>
        public void MoveField(string dsid, object field)
        {
            foreach (Source source in sources.Values)
            {
                if (source.Data.Attributes.Contains(field))
                {
                    source.Data.Attributes.Remove(field);
                    View.RefreshDataSource(source.Id);
                    break;
                }
            }
            sources[dsid].Data.Attributes.Add(field);
            OnDataSourceAddedAttribute?.Invoke(dsid, (sources[dsid].Data.Attributes.Count - 1).ToString());
        }

        /// <summary>
        /// Places the source at (x, y) in the region, 150 by 120.
        /// </summary>
        public void AddTableToRegion(string dbid, string rgid, string dsid, int x, int y)
        {
            Region region = FindRegion(dbid, rgid);
            if (DataSourceNode(region, dsid) != null)
                return;
            XmlElement node = region.Doc.CreateElement("datasource");
            node.SetAttribute("id", dsid);
            node.SetAttribute("top", y.ToString());
            node.SetAttribute("left", x.ToString());
            node.SetAttribute("width", "150");
            node.SetAttribute("height", "120");
            region.Doc.DocumentElement.AppendChild(node);
            OnDataSourceAddedToRegion?.Invoke(dbid, rgid, dsid);
        }

        /// <summary>
        /// The relation runs from the parent's right edge to the child's left edge, or from its
        /// bottom to the child's top when the parent is not left of the child, in each region that
        /// holds both tables.
        /// </summary>
        public void CreateRelation(string pid, string cid, int type)
        {
            Relation relation = new Relation { Id = NewId("rl"), ParentId = pid, ChildId = cid };
            relation.Name = sources[pid].Caption + "-" + sources[cid].Caption;
            relations.Add(relation.Id, relation);
            foreach (Region region in regions)
            {
                XmlElement p = DataSourceNode(region, pid);
                XmlElement c = DataSourceNode(region, cid);
                if (p == null || c == null)
                    continue;
                int sx = Value(p, "left") + Value(p, "width");
                int sy = Value(p, "top") + Value(p, "height") / 2;
                int ex = Value(c, "left");
                int ey = Value(c, "top") + Value(c, "height") / 2;
                if (sx >= ex)
                {
                    sx = Value(p, "left") + Value(p, "width") / 2;
                    sy = Value(p, "top") + Value(p, "height");
                    ex = Value(c, "left") + Value(c, "width") / 2;
                    ey = Value(c, "top");
                }
                XmlElement node = region.Doc.CreateElement("relation");
                node.SetAttribute("id", relation.Id);
                node.SetAttribute("pdsid", pid);
                node.SetAttribute("cdsid", cid);
                node.SetAttribute("type", type.ToString());
                node.AppendChild(PointNode(region.Doc, "startpoint", sx, sy));
                node.AppendChild(PointNode(region.Doc, "middlepoint", (sx + ex) / 2, (sy + ey) / 2));
                node.AppendChild(PointNode(region.Doc, "endpoint", ex, ey));
                region.Doc.DocumentElement.AppendChild(node);
            }
            OnRelationAdded?.Invoke(relation.Id);
        }

        private static XmlElement PointNode(XmlDocument doc, string name, int x, int y)
        {
            XmlElement node = doc.CreateElement(name);
            node.SetAttribute("x", x.ToString());
            node.SetAttribute("y", y.ToString());
            return node;
        }

        private static int Value(XmlElement node, string name)
        {
            return Convert.ToInt32(node.GetAttribute(name));
        }
        #endregion

        #region 修改和删除
        public void SetDataSourceCaption(string id, string caption)
        {
            Source source;
            if (!sources.TryGetValue(id, out source) || source.Caption == caption)
                return;
            source.Caption = caption;
            OnDataSourceModified?.Invoke(id, 1);
            View.RefreshDataSource(id);
        }

        /// <summary>
        /// Also drops the region's relations that end at this source.
        /// </summary>
        public void RemoveDataSourceFromRegion(string dbid, string rgid, string dsid)
        {
            Region region = FindRegion(dbid, rgid);
            XmlElement node = DataSourceNode(region, dsid);
            if (node == null)
                return;
            region.Doc.DocumentElement.RemoveChild(node);
            foreach (XmlNode relation in region.Doc.SelectNodes("/region/relation[@pdsid='" + dsid + "' or @cdsid='" + dsid + "']"))
                region.Doc.DocumentElement.RemoveChild(relation);
            OnRemoveDataSourceFromRegion?.Invoke(dbid, rgid, dsid);
        }

        public void DeleteRelation(string id)
        {
            if (!relations.Remove(id))
                return;
            OnRelationModified?.Invoke(id, 0);
            foreach (Region region in regions)
            {
                XmlNode node = region.Doc.SelectSingleNode("/region/relation[@id='" + id + "']");
                if (node == null)
                    continue;
                region.Doc.DocumentElement.RemoveChild(node);
                OnRemoveRelationFromRegion?.Invoke(region.DbId, region.Id, id);
            }
        }

        public void DeleteDataSource(string dsid)
        {
            if (!sources.ContainsKey(dsid))
                return;
            foreach (Relation relation in new List<Relation>(relations.Values))
            {
                if (relation.ParentId == dsid || relation.ChildId == dsid)
                    DeleteRelation(relation.Id);
            }
            foreach (Region region in regions)
                RemoveDataSourceFromRegion(region.DbId, region.Id, dsid);
            sources.Remove(dsid);
            OnDataSourceModified?.Invoke(dsid, 0);
        }

        public void DeleteRegion(string dbid, string rgid)
        {
            regions.Remove(FindRegion(dbid, rgid));
            OnRegionModified?.Invoke(dbid, rgid, 0);
        }

        public void DeleteDataBase(string dbid)
        {
            foreach (Source source in new List<Source>(sources.Values))
            {
                if (source.DbId == dbid)
                    DeleteDataSource(source.Id);
            }
            foreach (Region region in regions.FindAll(r => r.DbId == dbid))
                DeleteRegion(dbid, region.Id);
            dataBases.Remove(dbid);
            OnDataBaseModified?.Invoke(dbid, 0);
        }
        #endregion

        #region 查询
        private Region FindRegion(string dbid, string rgid)
        {
            return regions.Find(r => r.DbId == dbid && r.Id == rgid);
        }

        private static XmlElement DataSourceNode(Region region, string dsid)
        {
            return (XmlElement)region.Doc.SelectSingleNode("/region/datasource[@id='" + dsid + "']");
        }

        public XmlDocument GetRegionInfo(string dbid, string rgid) { return FindRegion(dbid, rgid).Doc; }
        public ArrayList GetDataSourceAttributes(string dsid) { return sources[dsid].Data.Attributes; }
        public DataSource GetDataSource(string id) { return sources[id].Data; }
        public string GetDataSourceCaption(string id) { return sources[id].Caption; }
        public string GetRelationName(string id) { return relations[id].Name; }
        public string GetRegionCaption(string dbid, string rgid) { return FindRegion(dbid, rgid).Caption; }
        public string GetDataBaseCaption(string id) { return dataBases[id]; }
        #endregion

        #region 对话框和服务器
        private static void Log(string call, params object[] args)
        {
            Console.WriteLine(call + "(" + string.Join(", ", args) + ")");
        }

        public void SetPropertyValue(string name, string value) { Log("SetPropertyValue", name, value); }
        public void SaveModel() { Log("SaveModel"); }
        public void LoadDataSourceFromDataBase(string a, string b, string c) { Log("LoadDataSourceFromDataBase", a, b, c); }
        public void CreateDataBaseObject() { Log("CreateDataBaseObject"); }
        public void CompareModels() { Log("CompareModels"); }
        public void AddDataSourceToRegion(string dbid, string rgid) { Log("AddDataSourceToRegion", dbid, rgid); }
        public void EditDataBase(string dbid) { Log("EditDataBase", dbid); }
        public void EditDataSource(string dsid) { Log("EditDataSource", dsid); }
        public void EditRelation(string id) { Log("EditRelation", id); }
        public void EditDataSourceAttribute(string dsid, object attribute)
        {
            Log("EditDataSourceAttribute", dsid, ((DataModel.Attribute)attribute).Caption);
        }
        #endregion
    }
}

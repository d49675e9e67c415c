using System.Collections;
using System.Xml;
using DataModel;

namespace DataModelFrame
{
    //对象添加事件
    public delegate void AddDataBaseEvent(string dataBaseID);
    public delegate void AddRegionEvent(string dbId, string regionId);
    public delegate void AddDataSouceEvent(string dbid, string dataSourceID, int dataSourceType);
    public delegate void AddDataSourceToRegion(string dbid, string regionid, string dataSourceid);
    public delegate void AddAttributeToDataSource(string dataSourceId, string attributeId);
    public delegate void AddRelationEvent(string id);
    //修改事件，modifyType 0 删除，1 改名
    public delegate void DataBaseModifiedEvent(string id, int modifyType);
    public delegate void RegionModifiedEvent(string dbid, string rgid, int modifyType);
    public delegate void DataSourceModifiedEvent(string dsid, int modifyType);
    public delegate void RelationModifiedEvent(string rid, int modifyType);
    //对象删除事件
    public delegate void RemoveDataSourceFromRegionEvent(string dbid, string rgid, string dsid);
    public delegate void RemoveRelationFromRegionEvent(string dbid, string rgid, string rid);

    /// <summary>
    /// The data model that the hosting program hands to ModelView.
    /// </summary>
    public interface IDataModel
    {
        event AddDataBaseEvent OnDataBaseAdded;
        event AddRegionEvent OnRegionAdded;
        event AddDataSouceEvent OnDataSourceAdded;
        event AddDataSourceToRegion OnDataSourceAddedToRegion;
        event AddAttributeToDataSource OnDataSourceAddedAttribute;
        event AddRelationEvent OnRelationAdded;
        event DataBaseModifiedEvent OnDataBaseModified;
        event RegionModifiedEvent OnRegionModified;
        event DataSourceModifiedEvent OnDataSourceModified;
        event RelationModifiedEvent OnRelationModified;
        event RemoveDataSourceFromRegionEvent OnRemoveDataSourceFromRegion;
        event RemoveRelationFromRegionEvent OnRemoveRelationFromRegion;

        string GetDataSourceCaption(string id);
        DataSource GetDataSource(string id);
        void SetDataSourceCaption(string id, string caption);
        void RemoveDataSourceFromRegion(string dbid, string rgid, string dsid);
        void CreateRelation(string pid, string cid, int type);
        string GetRelationName(string id);
        string GetRegionCaption(string dbid, string rgid);
        string GetDataBaseCaption(string id);
        void AddTableToRegion(string dbid, string rgid, string dsid, int x, int y);
    }

    /// <summary>
    /// The commands that ModelView hands to the hosting program.
    /// </summary>
    public interface IModelViewControl
    {
        void SetPropertyValue(string name, string value);
        void GetDataObjectsModel();
        XmlDocument GetRegionInfo(string dbid, string rgid);
        ArrayList GetDataSourceAttributes(string dsid);
        void SaveModel();
        void LoadDataSourceFromDataBase(string a, string b, string c);
        void CreateDataBaseObject();
        void CompareModels();
        void CreateDataBase();
        void CreateRegion(string dbid);
        void CreateTable(string dbid);
        void CreateTable(string dbid, string rgid);
        void CreateView(string dbid);
        void CreateView(string dbid, string rgid);
        void CreateSQL(string dbid);
        void CreateSQL(string dbid, string rgid);
        void CreateProcedure(string dbid);
        void CreateProcedure(string dbid, string rgid);
        void CreateAttribute(string dsid);
        void MoveField(string dsid, object field);
        void AddDataSourceToRegion(string dbid, string rgid);
        void EditDataBase(string dbid);
        void EditDataSource(string dsid);
        void EditDataSourceAttribute(string dsid, object attribute);
        void EditRelation(string id);
        void DeleteDataBase(string dbid);
        void DeleteRegion(string dbid, string rgid);
        void DeleteDataSource(string dsid);
        void DeleteRelation(string id);
    }
}

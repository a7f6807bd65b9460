using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetOtherCityDataResponse : IDLiteBase
    {
        public OtherPerson person;
        public OtherCityData city_data;
        public OtherCivilizationData civilization_data;

        public GetOtherCityDataResponse(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            city_data = GetItem(dict, "city_data") == null ? null : new OtherCityData((Dictionary<string, object>)GetItem(dict, "city_data"));
            civilization_data = GetItem(dict, "civilization_data") == null ? null : new OtherCivilizationData((Dictionary<string, object>)GetItem(dict, "civilization_data"));
        }
    }
}

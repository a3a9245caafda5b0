/*
 * Checks ConfigurationProvider against one XML document written to a temporary file. Each control
 * element comes back as the model type of the same name, with its nested controls and values, and
 * IO items come back with their options. A missing, truncated or wrongly rooted file gives a
 * failed result whose error names the path. A last test checks that ToResult on a null
 * ListConfiguration gives a failure, and that OnSuccess then skips its mapping.
 */
using System;
using System.IO;
using Configuration.Generator;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Shared.XmlModels.RangeSlider;
using Configuration.Generator.Shared.XmlModels.UiControls;
using Configurator.Shared.Functional;
using Xunit;

namespace Tests.UICore
{
    public class ConfigurationProviderTests
    {
        /// <summary>
        /// Holds one control of each kind, nested inside a group box and a table column, plus one
        /// IO configuration. The asserts below index UiControls by this order: GroupBox is 0,
        /// TableControl 1, List 2 and RangeSliderModel 3.
        /// </summary>
        private const string Xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<DeviceConfiguration>
  <UiControls>
    <GroupBox>
      <Label>Gps</Label>
      <NestedControls>
        <NumberInput><ParameterId>101</ParameterId><ParameterType>uint32</ParameterType><Min>5</Min></NumberInput>
        <Collection>
          <ParameterId>102</ParameterId>
          <CollectionConfiguration>
            <Name>Mode</Name>
            <CollectionItems>
              <CollectionItem><Text>Off</Text><Value>0</Value></CollectionItem>
              <CollectionItem><Text>On</Text><Value>1</Value><Visible>false</Visible></CollectionItem>
            </CollectionItems>
          </CollectionConfiguration>
        </Collection>
      </NestedControls>
    </GroupBox>
    <TableControl>
      <PresetId>7</PresetId>
      <Columns><TableControlColumn><Name>A</Name><UiControls><TextBox><ParameterId>201</ParameterId></TextBox></UiControls></TableControlColumn></Columns>
    </TableControl>
    <List><ListConfiguration><StartId>300</StartId><NumberOfItems>3</NumberOfItems><ListType>System.String</ListType></ListConfiguration></List>
    <RangeSliderModel><MaxValue>100</MaxValue><Thumbs><RangeSliderThumb><ParameterId>401</ParameterId></RangeSliderThumb></Thumbs></RangeSliderModel>
  </UiControls>
  <IoConfigurations>
    <IoConfiguration>
      <IoItems><IoItem><Name>Din1</Name><IoId>1</IoId><StartId>50000</StartId><Units>V</Units><SmsEventId>7</SmsEventId><CustomIoItemName>Inputs</CustomIoItemName></IoItem></IoItems>
      <Priority><Label>Priority</Label><Offset>0</Offset><Default>1</Default></Priority>
      <HighLevel><Offset>2</Offset><ParameterType>double</ParameterType></HighLevel>
      <CustomOptions><UiControl><Offset>9</Offset></UiControl></CustomOptions>
    </IoConfiguration>
  </IoConfigurations>
</DeviceConfiguration>";

        private static string WriteTemp(string content)
        {
            // A fresh GUID per call keeps the files of different tests and theory rows apart.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void Provide_reads_element_kinds_by_class_name_with_their_properties()
        {
            var configuration = new ConfigurationProvider(WriteTemp(Xml)).Provide().Value;

            var groupBox = Assert.IsType<GroupBox>(configuration.UiControls[0]);
            Assert.Equal("Gps", groupBox.Label);
            var number = Assert.IsType<NumberInput>(groupBox.NestedControls[0]);
            // The XML gives no Max, so the asserted decimal.MaxValue is what an unset maximum
            // reads as; Min takes the given 5.
            Assert.Equal((101, "uint32", 5m, decimal.MaxValue), (number.ParameterId, number.ParameterType, number.Min, number.Max));
            var items = Assert.IsType<Collection>(groupBox.NestedControls[1]).CollectionConfiguration.CollectionItems;
            // Only the second item sets Visible, to false; the first has no Visible element and is
            // expected to read as true.
            Assert.Equal(new[] { true, false }, items.ConvertAll(x => x.Visible));

            var table = Assert.IsType<TableControl>(configuration.UiControls[1]);
            Assert.Equal(201, Assert.IsType<TextBox>(table.Columns[0].UiControls[0]).ParameterId);
            // The ListType text System.String is read as the Type typeof(string), not kept as
            // text.
            Assert.Equal(typeof(string), Assert.IsType<List>(configuration.UiControls[2]).ListConfiguration.ListType);
            Assert.Equal(401, Assert.IsType<RangeSliderModel>(configuration.UiControls[3]).Thumbs[0].ParameterId);
            var io = configuration.IoConfigurations[0];
            Assert.Equal(("Inputs", 50000, "V", 7), (io.IoItems[0].CustomIoItemName, io.IoItems[0].StartId, io.IoItems[0].Units, io.IoItems[0].SmsEventId));
            // Default stays text, so the XML value 1 is compared as "1", while Offset is read as
            // the number 0.
            Assert.Equal(("Priority", 0, "1"), (io.Priority.Label, io.Priority.Offset, io.Priority.Default));
            Assert.Equal((2, "double"), (io.HighLevel.Offset, io.HighLevel.ParameterType));
            Assert.Equal(9, Assert.Single(io.CustomOptions).Offset);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<DeviceConfiguration><UiControls>")]
        [InlineData("<Layout />")]
        public void Missing_or_invalid_file_is_a_failure_with_the_reason(string content)
        {
            // A null row writes nothing, so the path names a file that does not exist. The other
            // rows write a truncated document and one with another root element.
            var path = content == null ? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml") : WriteTemp(content);

            var result = new ConfigurationProvider(path).Provide();

            Assert.True(result.IsFailure);
            Assert.Contains(path, result.Error);
            // Reading Value of a failed result throws rather than giving a default.
            Assert.Throws<InvalidOperationException>(() => result.Value);
        }

        [Fact]
        public void Missing_list_configuration_fails_without_running_the_mapping()
        {
            // The mapping throws if it ever runs, so the test passes only when OnSuccess skips it
            // for the failed result of a null input.
            var result = ((ListConfiguration)null).ToResult().OnSuccess<ListConfiguration, int>(_ => throw new Exception("mapped"));

            Assert.True(result.IsFailure);
        }
    }
}

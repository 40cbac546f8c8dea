<?xml version="1.0" encoding="UTF-8"?>
<!-- Stand-in for the outside WFS servers' data: the features that GisServer's WFS GetFeature
     filters by type and box. EPSG:2180, axis order northing easting (as urn:ogc:def:crs:EPSG::2180). -->
<gml:FeatureCollection xmlns:gml="http://www.opengis.net/gml/3.2" xmlns:gis="urn:gisserver:features:1.0" gml:id="features">
  <gml:featureMember>
    <gis:Budynek gml:id="Budynek.1">
      <gis:nazwa>Town hall</gis:nazwa>
      <gis:funkcja>office</gis:funkcja>
      <gis:kondygnacje>3</gis:kondygnacje>
      <gis:geometria>
        <gml:Polygon gml:id="Budynek.1.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:exterior><gml:LinearRing><gml:posList>215100 502100 215100 502130 215120 502130 215120 502100 215100 502100</gml:posList></gml:LinearRing></gml:exterior>
        </gml:Polygon>
      </gis:geometria>
    </gis:Budynek>
  </gml:featureMember>
  <gml:featureMember>
    <gis:Budynek gml:id="Budynek.2">
      <gis:nazwa>Market hall</gis:nazwa>
      <gis:funkcja>trade</gis:funkcja>
      <gis:kondygnacje>1</gis:kondygnacje>
      <gis:geometria>
        <gml:Polygon gml:id="Budynek.2.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:exterior><gml:LinearRing><gml:posList>216500 503500 216500 503540 216540 503540 216540 503500 216500 503500</gml:posList></gml:LinearRing></gml:exterior>
          <gml:interior><gml:LinearRing><gml:posList>216510 503510 216530 503510 216530 503530 216510 503530 216510 503510</gml:posList></gml:LinearRing></gml:interior>
        </gml:Polygon>
      </gis:geometria>
    </gis:Budynek>
  </gml:featureMember>
  <gml:featureMember>
    <gis:Budynek gml:id="Budynek.3">
      <gis:nazwa>School</gis:nazwa>
      <gis:funkcja>education</gis:funkcja>
      <gis:kondygnacje>2</gis:kondygnacje>
      <gis:geometria>
        <gml:Polygon gml:id="Budynek.3.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:exterior><gml:LinearRing><gml:posList>215800 502800 215800 502840 215830 502840 215830 502800 215800 502800</gml:posList></gml:LinearRing></gml:exterior>
        </gml:Polygon>
      </gis:geometria>
    </gis:Budynek>
  </gml:featureMember>
  <gml:featureMember>
    <gis:Droga gml:id="Droga.1">
      <gis:nazwa>Main street</gis:nazwa>
      <gis:klasa>G</gis:klasa>
      <gis:geometria>
        <gml:Curve gml:id="Droga.1.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:segments>
            <gml:LineStringSegment><gml:posList>215000 502000 215500 502400 215600 502900</gml:posList></gml:LineStringSegment>
          </gml:segments>
        </gml:Curve>
      </gis:geometria>
    </gis:Droga>
  </gml:featureMember>
  <gml:featureMember>
    <gis:Droga gml:id="Droga.2">
      <gis:nazwa>River road</gis:nazwa>
      <gis:klasa>Z</gis:klasa>
      <gis:geometria>
        <gml:Curve gml:id="Droga.2.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:segments>
            <gml:LineStringSegment><gml:posList>216300 503200 216450 503450</gml:posList></gml:LineStringSegment>
            <gml:LineStringSegment><gml:posList>216450 503450 216800 503900</gml:posList></gml:LineStringSegment>
          </gml:segments>
        </gml:Curve>
      </gis:geometria>
    </gis:Droga>
  </gml:featureMember>
  <gml:featureMember>
    <gis:Droga gml:id="Droga.3">
      <gis:nazwa>Ring road</gis:nazwa>
      <gis:klasa>GP</gis:klasa>
      <gis:geometria>
        <gml:MultiCurve gml:id="Droga.3.geom" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:curveMember>
            <gml:Curve gml:id="Droga.3.geom.1"><gml:segments><gml:LineStringSegment><gml:posList>214900 501900 215900 502000</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve>
          </gml:curveMember>
          <gml:curveMember>
            <gml:Curve gml:id="Droga.3.geom.2"><gml:segments><gml:LineStringSegment><gml:posList>215900 502000 216900 502300</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve>
          </gml:curveMember>
        </gml:MultiCurve>
      </gis:geometria>
    </gis:Droga>
  </gml:featureMember>
  <gml:featureMember>
    <gis:PunktAdresowy gml:id="PunktAdresowy.1">
      <gis:ulica>Main street</gis:ulica>
      <gis:numer>1</gis:numer>
      <gis:pozycja>
        <gml:Point gml:id="PunktAdresowy.1.geom" srsName="urn:ogc:def:crs:EPSG::2180"><gml:pos>215110 502115</gml:pos></gml:Point>
      </gis:pozycja>
    </gis:PunktAdresowy>
  </gml:featureMember>
  <gml:featureMember>
    <gis:PunktAdresowy gml:id="PunktAdresowy.2">
      <gis:ulica>River road</gis:ulica>
      <gis:numer>12A</gis:numer>
      <gis:pozycja>
        <gml:Point gml:id="PunktAdresowy.2.geom" srsName="urn:ogc:def:crs:EPSG::2180"><gml:pos>216520 503520</gml:pos></gml:Point>
      </gis:pozycja>
    </gis:PunktAdresowy>
  </gml:featureMember>
  <gml:featureMember>
    <gis:PunktAdresowy gml:id="PunktAdresowy.3">
      <gis:ulica>School lane</gis:ulica>
      <gis:numer>5</gis:numer>
      <gis:pozycja>
        <gml:Point gml:id="PunktAdresowy.3.geom" srsName="urn:ogc:def:crs:EPSG::2180"><gml:pos>215815 502820</gml:pos></gml:Point>
      </gis:pozycja>
    </gis:PunktAdresowy>
  </gml:featureMember>
</gml:FeatureCollection>

-- SQLite schema of the sample database. Sections are appended per area.

-- == APIShared: dosing severity levels ==
CREATE TABLE galritix_dosing_severity_level (
    severity_level_code INTEGER NOT NULL PRIMARY KEY,
    severity_level_desc TEXT NOT NULL,
    severity_level_message_text TEXT,
    geri_severity_level_code TEXT,
    pedi_severity_level_code TEXT
);

-- == Prices, supply data, controlled substances, high-risk drugs ==
-- Packaged-drug prices (PackagedDrug_LoadPrices); price_type_cd is a code of type 74.
CREATE TABLE galritix_packageddrug_price (
    pdid TEXT NOT NULL,
    price_type_cd TEXT NOT NULL,
    effective_date TEXT NOT NULL,
    price NUMERIC NOT NULL,
    current_price_ind TEXT NOT NULL,
    PRIMARY KEY (pdid, price_type_cd, effective_date)
);
-- Product prices: a product is a drug concept named by its UnivID text.
CREATE TABLE galritix_product_price_type (
    price_type_id INTEGER NOT NULL PRIMARY KEY,
    short_description TEXT NOT NULL,
    long_description TEXT NOT NULL,
    price_type_definition TEXT
);
CREATE TABLE galritix_product (
    galritix_product_id INTEGER NOT NULL PRIMARY KEY,
    drugunivid TEXT NOT NULL
);
CREATE TABLE galritix_product_price (
    galritix_product_id INTEGER NOT NULL,
    price_type_id INTEGER NOT NULL,
    price_effective_date TEXT NOT NULL,
    price NUMERIC NOT NULL,
    price_quantity NUMERIC NOT NULL,
    price_uom_id INTEGER NOT NULL,
    currency_code TEXT NOT NULL,
    PRIMARY KEY (galritix_product_id, price_type_id, price_effective_date)
);
CREATE TABLE galritix_price_attribute (
    attribute_code TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    attribute_type_description TEXT NOT NULL,
    type_length INTEGER NOT NULL,
    type_precision INTEGER NOT NULL
);
CREATE TABLE galritix_product_price_attribute (
    galritix_product_id INTEGER NOT NULL,
    price_type_id INTEGER NOT NULL,
    price_effective_date TEXT NOT NULL,
    attribute_code TEXT NOT NULL,
    property_value TEXT,
    PRIMARY KEY (galritix_product_id, price_type_id, price_effective_date, attribute_code)
);
-- Labelers (every packaged drug's labelerid must be here) and the labelers of a dispensable drug.
CREATE TABLE galritix_labeler (
    labelerid TEXT NOT NULL PRIMARY KEY,
    labeler_name TEXT NOT NULL
);
CREATE TABLE galritix_dispensable_labeler (
    medid INTEGER NOT NULL,
    labelerid TEXT NOT NULL,
    repackager_cd TEXT,
    pkg_prod_name_link_ind TEXT NOT NULL,
    PRIMARY KEY (medid, labelerid)
);
-- Clinical quantity of each packaged drug; medidsn numbers the distinct quantities of a medid.
CREATE TABLE galritix_clinical_quantity (
    pdid TEXT NOT NULL PRIMARY KEY,
    medid INTEGER NOT NULL,
    medidsn INTEGER NOT NULL,
    clnqtysubunitqty NUMERIC,
    clnqtysubuomdesc TEXT,
    clnqtypkgdesc TEXT,
    clnqtydesc TEXT NOT NULL,
    erxqty NUMERIC,
    erxscriptuomdesc TEXT,
    erxscriptpotunitcd TEXT
);
-- Moves of a packaged drug from one dispensable drug to another, and their reasons.
CREATE TABLE galritix_pkgdrug_move_history (
    pdid TEXT NOT NULL,
    move_type_cd TEXT NOT NULL,
    production_date TEXT NOT NULL,
    prev_medid INTEGER NOT NULL,
    prev_name_source_cd TEXT,
    prev_old_status_cd TEXT,
    prev_new_status_cd TEXT,
    prev_med_desc TEXT,
    curr_medid INTEGER NOT NULL,
    curr_name_source_cd TEXT,
    curr_old_status_cd TEXT,
    curr_new_status_cd TEXT,
    curr_med_desc TEXT,
    PRIMARY KEY (pdid, move_type_cd, production_date)
);
CREATE TABLE galritix_pkgdrug_move_reason (
    pdid TEXT NOT NULL,
    move_type_cd TEXT NOT NULL,
    production_date TEXT NOT NULL,
    move_reason_cd TEXT NOT NULL,
    PRIMARY KEY (pdid, move_type_cd, production_date, move_reason_cd)
);
-- Relationships between FDA applications (reference product and biosimilar); a packaged drug's
-- application number is its extended property 8801 in galritix_packageddrug_value.
CREATE TABLE galritix_fda_app_relationship (
    appl_id_reference TEXT NOT NULL,
    appl_type_reference TEXT NOT NULL,
    appl_id_biosimilar TEXT NOT NULL,
    appl_type_biosimilar TEXT NOT NULL,
    appl_relationship_type_id TEXT NOT NULL,
    start_date TEXT NOT NULL,
    end_date TEXT,
    PRIMARY KEY (appl_id_reference, appl_id_biosimilar)
);
-- Controlled substances: federal and state schedules and PDMP monitoring per drug UnivID text
-- (e.g. 'GALRITIX.DISPDRUG+1234'); dates are yyyyMMdd text, a null enddate is still active.
-- The narcotic flag is extended property 9086 and the federal multi-source flag 9087 of the
-- drug (galritix_*_value); state multi-source entries are in galritix_fcs_statemulticode.
CREATE TABLE galritix_fcs_federalschedule (
    drugunivid TEXT NOT NULL,
    federalschedule_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, startdate)
);
CREATE TABLE galritix_fcs_stateschedule (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    stateschedule_cd TEXT NOT NULL,
    statefederaldiff_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, state_cd, startdate)
);
CREATE TABLE galritix_fcs_pdmpmonitor (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    pdmplisttype_cd TEXT NOT NULL,
    pdmpsource_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, state_cd, pdmplisttype_cd, startdate)
);
CREATE TABLE galritix_fcs_statemulticode (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    multitype_cd TEXT NOT NULL,
    PRIMARY KEY (drugunivid, state_cd, multitype_cd)
);
-- Script DEA codes per subset; a null schedule_cd is the subset's unspecified code.
CREATE TABLE galritix_scriptdea (
    scriptdea_id INTEGER NOT NULL PRIMARY KEY,
    scriptdea_desc TEXT NOT NULL,
    scriptdea_cd TEXT NOT NULL,
    obsolete_date TEXT,
    dea_subset_id INTEGER NOT NULL,
    schedule_cd TEXT
);
-- High-risk records (REMS, boxed warnings), their drugs, versions, actions, monographs, infobytes.
CREATE TABLE galritix_highrisk (
    risk_id INTEGER NOT NULL PRIMARY KEY,
    risk_type_cd TEXT NOT NULL,
    risk_status_cd TEXT NOT NULL,
    risk_group_desc TEXT NOT NULL,
    url_text TEXT,
    start_date TEXT NOT NULL,
    end_date TEXT,
    version_date TEXT NOT NULL,
    replaced_by_risk_id INTEGER REFERENCES galritix_highrisk (risk_id)
);
CREATE TABLE galritix_highrisk_drug (
    drugunivid TEXT NOT NULL,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    PRIMARY KEY (drugunivid, risk_id)
);
CREATE TABLE galritix_highrisk_action (
    action_id INTEGER NOT NULL PRIMARY KEY,
    action_desc TEXT NOT NULL,
    parent_action_id INTEGER
);
CREATE TABLE galritix_highrisk_mitigation (
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    sequence_num INTEGER NOT NULL,
    action_id INTEGER NOT NULL REFERENCES galritix_highrisk_action (action_id),
    actor_cd INTEGER,
    med_cycle_cd TEXT,
    additional_text TEXT,
    PRIMARY KEY (risk_id, sequence_num)
);
CREATE TABLE galritix_highrisk_monograph (
    monograph_id INTEGER NOT NULL PRIMARY KEY,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    monograph_type_cd INTEGER NOT NULL
);
CREATE TABLE galritix_highrisk_monograph_text (
    monograph_id INTEGER NOT NULL REFERENCES galritix_highrisk_monograph (monograph_id),
    line_num INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    PRIMARY KEY (monograph_id, line_num)
);
CREATE TABLE galritix_highrisk_infobyte (
    infobyte_id INTEGER NOT NULL PRIMARY KEY,
    infobyte_desc TEXT NOT NULL,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    sequence_num INTEGER NOT NULL,
    category_cd INTEGER NOT NULL,
    start_date TEXT NOT NULL,
    end_date TEXT,
    version_date TEXT NOT NULL
);
CREATE TABLE galritix_highrisk_infobyte_action (
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    infobyte_id INTEGER NOT NULL REFERENCES galritix_highrisk_infobyte (infobyte_id),
    sequence_num INTEGER NOT NULL,
    action_id INTEGER NOT NULL REFERENCES galritix_highrisk_action (action_id),
    med_cycle_cd TEXT,
    actor_cd INTEGER,
    PRIMARY KEY (risk_id, infobyte_id, sequence_num)
);

-- == Code tables ==
-- Code types (GALRITIXCodeType) and codes (GALRITIXCode). Indicators are 'Y'/'N'.
CREATE TABLE galritix_codetype (
    codetypeid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singlelineind TEXT NOT NULL DEFAULT 'Y',
    multilineind TEXT NOT NULL DEFAULT 'N'
);
CREATE TABLE galritix_codedefinition (
    codetypeid INTEGER NOT NULL,
    codevalue TEXT NOT NULL,
    description TEXT NOT NULL,
    PRIMARY KEY (codetypeid, codevalue)
);
-- Long descriptions of codes, one row per line (joined in line order).
CREATE TABLE galritix_codelongdesc (
    codetypeid INTEGER NOT NULL,
    codevalue TEXT NOT NULL,
    linenumber INTEGER NOT NULL,
    linetext TEXT NOT NULL,
    PRIMARY KEY (codetypeid, codevalue, linenumber)
);
-- Extended property names; codedefinitiontype is the code type of coded values (0 = not coded).
CREATE TABLE galritix_extprop_name (
    propertyid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    groupcode INTEGER NOT NULL DEFAULT 0,
    codedefinitiontype INTEGER NOT NULL DEFAULT 0
);

-- == Framework status ==
CREATE TABLE galritix_fwstatus (
    versionkey TEXT NOT NULL PRIMARY KEY,
    databaseversion TEXT,
    country TEXT,
    frequency TEXT,
    productiondate TEXT,
    versioncomment TEXT
);

-- == Drug concepts ==
-- One table per concept level. descsearch holds SearchableText of the description,
-- altdescsearch its Metaphone key. gen_mnid is the generic-name DrugName (nametypecode '2').
CREATE TABLE galritix_drugname (
    mnid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    gen_mnid INTEGER,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_routeddrug (
    rmid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    rtid INTEGER NOT NULL,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_routeddoseformdrug (
    rdfmid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_genericdrug (
    hiclseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    gen_mnid INTEGER REFERENCES galritix_drugname (mnid),
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_routedgeneric (
    rtgenid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    rtid INTEGER NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_routeddoseformgeneric (
    rtdfgenid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
-- genericmedid: the dispensable drug (medid) named by the generic name.
CREATE TABLE galritix_dispensablegeneric (
    gcnseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    strengthdesc TEXT,
    strengthabbrev TEXT,
    rtdfgenid INTEGER NOT NULL REFERENCES galritix_routeddoseformgeneric (rtdfgenid),
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    genspecdrugcode TEXT NOT NULL DEFAULT '0',
    genericmedid INTEGER,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    piececount INTEGER NOT NULL DEFAULT 0,
    piececountsourcecode TEXT,
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
CREATE TABLE galritix_dispensabledrug (
    medid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    strength TEXT,
    strengthuom TEXT,
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    rdfmid INTEGER NOT NULL REFERENCES galritix_routeddoseformdrug (rdfmid),
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    gcnseqnoassigncode TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    piececount INTEGER NOT NULL DEFAULT 0,
    piececountsourcecode TEXT,
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    namesourcecode TEXT,
    reffederaldeaclasscode TEXT,
    reffederallegendcode TEXT,
    refgenericdrugnamecode TEXT,
    refgenerictheraequivcode TEXT,
    hasimagesind TEXT NOT NULL DEFAULT 'N',
    refinnovatorcode TEXT,
    refmultisourcecode TEXT,
    obsoletedate TEXT,
    refprivlabeledprodcode TEXT,
    refrepackagercode TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    regioncode TEXT NOT NULL,
    sequencenumber INTEGER NOT NULL
);
-- pdid is the 11-digit NDC; labelerid is in galritix_labeler (section "Prices, supply data, controlled substances, high-risk drugs").
CREATE TABLE galritix_packageddrug (
    pdid TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    brandname TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    medstrength TEXT,
    medstrengthunit TEXT,
    medid INTEGER NOT NULL REFERENCES galritix_dispensabledrug (medid),
    rdfmid INTEGER NOT NULL REFERENCES galritix_routeddoseformdrug (rdfmid),
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    genmedid INTEGER,
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    adddate TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    labelerid TEXT NOT NULL REFERENCES galritix_labeler (labelerid),
    adddescriptor TEXT,
    alcoholfreecode TEXT,
    authorizedgenericind TEXT NOT NULL DEFAULT 'N',
    bulkchemicalind TEXT NOT NULL DEFAULT 'N',
    hcfadrugcategorycode TEXT,
    hcfadrugtypecode TEXT,
    hcfafdaapprovaldate TEXT,
    hcfafdatheraequivcode TEXT,
    hcfamarketentrydate TEXT,
    cmsreactivationdate TEXT,
    hcfaterminationdate TEXT,
    hcfaunitsperpackage NUMERIC NOT NULL DEFAULT 0,
    hcfaunittypecode TEXT,
    codstatuscode TEXT,
    codstatuseffectivedate TEXT,
    conprice1crrntsourcereasoncode TEXT,
    conprice2crrntsourcereasoncode TEXT,
    fdacurrentarchvdnsdemrktngcat TEXT,
    fdacrntarchvdnsdemrktngenddate TEXT,
    fdacrntarchvnsdemrktngstrtdate TEXT,
    fdacurrentnsdemrktngcat TEXT,
    fdacurrentnsdemarketingenddate TEXT,
    fdacurrentnsdemrktngstartdate TEXT,
    fdalistingsequencenumber INTEGER NOT NULL DEFAULT 0,
    fdaregisteredndcind TEXT NOT NULL DEFAULT 'N',
    fdarepackagedoriginalcore9 TEXT,
    fdbmntndfdaregisteredndcind TEXT,
    federaldeaclasscode TEXT,
    federallegendcode TEXT,
    gennameddrugcode TEXT,
    genmfgcode TEXT,
    gentherequivcode TEXT,
    hasandaind TEXT NOT NULL DEFAULT 'N',
    hasblaind TEXT NOT NULL DEFAULT 'N',
    hasndaind TEXT NOT NULL DEFAULT 'N',
    hasotcmonographind TEXT NOT NULL DEFAULT 'N',
    inactiveingredientreviewind TEXT NOT NULL DEFAULT 'N',
    innerpackind TEXT NOT NULL DEFAULT 'N',
    innovatorind TEXT,
    labelname TEXT,
    labelname25gennamecode TEXT,
    lastpriceverificationdate TEXT,
    latexfreecode TEXT,
    listedmanufacturername TEXT,
    maintenancedrugind TEXT NOT NULL DEFAULT 'N',
    mostrecentadddate TEXT,
    multisourcecode TEXT,
    nadacclassforratesetting TEXT,
    ndcformatted TEXT,
    formatcode TEXT,
    ndcfoundinavlblappsourcesind TEXT NOT NULL DEFAULT 'N',
    needlegauge NUMERIC,
    needlelength NUMERIC,
    obsoletedate TEXT,
    obsoletereasoncode TEXT,
    otherfdasourcecode TEXT,
    outerpackind TEXT NOT NULL DEFAULT 'N',
    packagedescription TEXT,
    packagequantity INTEGER NOT NULL DEFAULT 1,
    packagesize NUMERIC NOT NULL DEFAULT 0,
    packagesizeequiv NUMERIC NOT NULL DEFAULT 0,
    packagesizeunitscode TEXT,
    patientpkginsertind TEXT NOT NULL DEFAULT 'N',
    preservativefreecode TEXT,
    previousndc TEXT,
    privlabeledprodind TEXT,
    reasonnotpricedcode TEXT,
    repackagedoriginalndc TEXT,
    repackagerind TEXT,
    replacementndc TEXT,
    storagecode TEXT,
    sugarfreecode TEXT,
    syringecapacity NUMERIC,
    brandnametm TEXT,
    brandnametmsourcecode TEXT,
    descriptiontm TEXT,
    descriptiontmsourcecode TEXT,
    labelnametm TEXT,
    labelnametmsourcecode TEXT,
    thirdpartyrestrictioncode TEXT,
    top200rank TEXT,
    top50genrank TEXT,
    tradename TEXT,
    unitdosepackagingind TEXT NOT NULL DEFAULT 'N',
    unitofusepackagingind TEXT NOT NULL DEFAULT 'N',
    morphineequivcode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_ingredient (
    hicseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    baseingredid INTEGER NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    potentiallyinactivecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
-- The ingredients (hicseqno) of a generic drug (hiclseqno).
CREATE TABLE galritix_genericdrug_ingredient (
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    PRIMARY KEY (hiclseqno, hicseqno)
);

-- == Extended property values ==
-- One table per concept level: concept id, propertyid (galritix_extprop_name), sequencenumber,
-- propertyvalue; longtextind > 0 marks one line of a multi-line text (sequencenumber = line).
CREATE TABLE galritix_drugname_value (
    mnid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddrug_value (
    rmid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddoseformdrug_value (
    rdfmid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_dispensable_value (
    medid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_genericdrug_value (
    hiclseqno INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routedgeneric_value (
    rtgenid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddoseformgeneric_value (
    rtdfgenid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_dispensablegeneric_value (
    gcnseqno INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_packageddrug_value (
    pdid TEXT NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_ext_vocab_value (
    extvocabtypecode TEXT NOT NULL, extvocabid TEXT NOT NULL, propertyid INTEGER NOT NULL,
    sequencenumber INTEGER NOT NULL DEFAULT 1, propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);

-- == Interoperability object identifier types ==
CREATE TABLE galritix_hl7objectidtype (
    objectidtypeid TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    oid TEXT NOT NULL
);

-- == Monographs, disclaimers, counselling messages, label warnings ==
-- AHFS monographs: the XML file (under the AHFSXMLRootDirectory setting) and title of each
-- monograph; gen_stmt_ind 1 marks a general statement, gen_stmt_id names a monograph's general statement.
CREATE TABLE galritix_ahfs_mono (
    ahfs_mono_id INTEGER NOT NULL PRIMARY KEY,
    xml_file TEXT NOT NULL,
    title TEXT NOT NULL,
    searchtitle TEXT NOT NULL,
    phonetictitle TEXT NOT NULL,
    gen_stmt_ind INTEGER NOT NULL DEFAULT 0,
    gen_stmt_id INTEGER
);
-- Drug links of AHFS monographs, by dispensable generic UnivID ("GALRITIX.DISPGEN+n").
CREATE TABLE galritix_ahfs_mono_drug (
    ahfs_mono_id INTEGER NOT NULL,
    drugunivid TEXT NOT NULL,
    PRIMARY KEY (ahfs_mono_id, drugunivid)
);
-- AHFS classes (unformatted, e.g. 08120600) of AHFS monographs.
CREATE TABLE galritix_ahfs_mono_class (
    ahfs_mono_id INTEGER NOT NULL,
    class_id TEXT NOT NULL,
    PRIMARY KEY (ahfs_mono_id, class_id)
);
-- The AHFS monograph disclaimer as XML, split over lines; [FDBYEAR] stands for the current year.
CREATE TABLE galritix_ahfs_disclaimer (
    line_seq INTEGER NOT NULL PRIMARY KEY,
    line_text TEXT NOT NULL
);
-- Text monographs by module: DDIM (drug-drug), DFIM (drug-food), PEM (patient education),
-- DRC (dosing). One row per line, in line_seq order; section codes are galritix codes
-- (DDIM 159/168, DFIM 160/169, PEM 156, DRC 505), ref_category is code type 157.
CREATE TABLE galritix_mono_text (
    module TEXT NOT NULL,
    mono_id INTEGER NOT NULL,
    language_id INTEGER NOT NULL,
    text_version TEXT NOT NULL,
    line_seq INTEGER NOT NULL,
    section_code TEXT NOT NULL,
    format_code INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    ref_category TEXT,
    PRIMARY KEY (module, mono_id, language_id, text_version, line_seq)
);
-- Monograph disclaimers by module (General, DDIM, DFIM, PEM), language and text version.
CREATE TABLE galritix_mono_disclaimer (
    module TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    text_version TEXT NOT NULL,
    line_seq INTEGER NOT NULL,
    section_code TEXT NOT NULL,
    format_code INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    PRIMARY KEY (module, language_id, text_version, line_seq)
);
-- Patient counselling messages per language.
CREATE TABLE galritix_cmm (
    cmm_id INTEGER NOT NULL,
    language_id INTEGER NOT NULL,
    prof_msg1 TEXT,
    prof_msg2 TEXT,
    pat_msg1 TEXT,
    pat_msg2 TEXT,
    PRIMARY KEY (cmm_id, language_id)
);
-- Counselling messages of a drug (dispensable drug or generic UnivID).
CREATE TABLE galritix_cmm_drug_link (
    drugunivid TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    cmm_id INTEGER NOT NULL,
    priority INTEGER NOT NULL,
    PRIMARY KEY (drugunivid, language_id, cmm_id)
);
-- Label (auxiliary) warnings per language; the text may run over several lines.
CREATE TABLE galritix_lblw (
    lblw_id TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    line_seq INTEGER NOT NULL,
    warning_text TEXT NOT NULL,
    PRIMARY KEY (lblw_id, language_id, line_seq)
);
-- Label warnings of a dispensable generic (by UnivID).
CREATE TABLE galritix_lblw_drug_link (
    drugunivid TEXT NOT NULL,
    lblw_id TEXT NOT NULL,
    priority INTEGER NOT NULL,
    PRIMARY KEY (drugunivid, lblw_id)
);
-- Vendor codes of a label warning; version_code is galritix code type 75.
CREATE TABLE galritix_lblw_vendor (
    lblw_id TEXT NOT NULL,
    version_code TEXT NOT NULL,
    vendor_code TEXT NOT NULL,
    PRIMARY KEY (lblw_id, version_code)
);
-- == APIShared: custom attributes ==
CREATE TABLE custom_attribute (attribute_name TEXT NOT NULL, item_id TEXT NOT NULL, attribute_value TEXT);

-- == APIShared: clinical code tables ==
-- Read whole by the APIShared code-table classes. Ids 0/NULL in *_id columns mean "none".
-- unit_type_code: 1 mass, 2 volume, 3 quantity, 4 time, 5 area, 6 activity, 9 compound.
-- dose_unit_type_code: 0 not available for dosing, 1 metric dosing unit, 2 dose form unit.
-- conversion_factor: simple units only, to the base unit of the kind (mg, mL, each, minute, m2, IU).
-- A compound unit is component1 per component2 (per component3); patient_parameter_code 1 = weight,
-- 2 = body surface area; parameter_incorporated_unit_id = the unit once the parameter is applied.
CREATE TABLE galritix_master_unit (
    unit_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    unit_type_code INTEGER NOT NULL,
    dose_unit_type_code INTEGER NOT NULL DEFAULT 0,
    conversion_factor NUMERIC,
    component1_unit_id INTEGER,
    component2_unit_id INTEGER,
    component3_unit_id INTEGER,
    patient_parameter_code INTEGER NOT NULL DEFAULT 0,
    parameter_incorporated_unit_id INTEGER
);
CREATE TABLE galritix_master_route (
    route_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    continuous_ind TEXT NOT NULL DEFAULT 'N'
);
CREATE TABLE galritix_master_dosage_form (
    dosage_form_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_dose_type (
    dose_type_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
-- doses_per_day in the unit day; interval_* in interval_unit_id; alternate = same frequency written otherwise.
CREATE TABLE galritix_master_frequency (
    frequency_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    sig_code TEXT NOT NULL,
    doses_per_day NUMERIC NOT NULL DEFAULT 0,
    frequency_amount INTEGER NOT NULL DEFAULT 0,
    frequency_amount_upper INTEGER NOT NULL DEFAULT 0,
    interval_amount NUMERIC,
    interval_amount_upper NUMERIC,
    interval_unit_id INTEGER,
    alternate_frequency_id INTEGER
);
CREATE TABLE galritix_master_gender (
    gender_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_strength_type (
    strength_type_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_strength_status (
    strength_status_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);

-- == Drug concept search ==
-- Search terms of a dispensable drug (searchtermtypecd: code type 1057); textsearch holds the
-- SearchableText form of textdisplay, alttextsearch its Metaphone key; medicalsupplyind 0/1.
CREATE TABLE galritix_dispensable_searchterm (
    medid INTEGER NOT NULL REFERENCES galritix_dispensabledrug (medid),
    searchtermtypecd INTEGER NOT NULL,
    textdisplay TEXT NOT NULL,
    textsearch TEXT NOT NULL,
    alttextsearch TEXT NOT NULL,
    medicalsupplyind INTEGER NOT NULL DEFAULT 0
);
-- == Classifications and allergens ==
-- Classifications (AHFS, GALRITIX, ETC, ATC; type = code type 119). classunivid is "GALRITIX.CLASS+<type>-<id>"
-- (AHFS ids unformatted, e.g. 24320400). ultimatechildcode 1 marks a leaf; indicators are 'Y'/'N'; formularylevelcode
-- is code type 132. Column order is the order Classification(DataRow) reads.
CREATE TABLE galritix_class (
    classunivid TEXT NOT NULL PRIMARY KEY,
    descdisplay TEXT NOT NULL,
    altcode TEXT,
    classtypecode TEXT NOT NULL,
    descsearch TEXT NOT NULL,
    ultimatechildcode INTEGER NOT NULL,
    directdruglinkind TEXT NOT NULL,
    parentclassunivid TEXT,
    formularylevelcode TEXT,
    presentationseq INTEGER NOT NULL,
    ultimateparentclassunivid TEXT NOT NULL,
    hierarchylevel INTEGER NOT NULL,
    sortnumber INTEGER NOT NULL,
    retiredind TEXT NOT NULL DEFAULT 'N',
    retireddate TEXT,
    altdescsearch TEXT NOT NULL
);
-- Direct drug links of a classification, any concept level, by drug UnivID ("GALRITIX.DISPDRUG+10001").
-- Packaged drugs have no rows: they take the links of their dispensable drug or dispensable generic.
CREATE TABLE galritix_class_drug_link (
    classunivid TEXT NOT NULL REFERENCES galritix_class (classunivid),
    drugunivid TEXT NOT NULL,
    commonuseind TEXT NOT NULL,
    defaultuseind TEXT NOT NULL,
    relativeorder INTEGER NOT NULL,
    PRIMARY KEY (classunivid, drugunivid)
);
-- Ingredients directly linked to a classification.
CREATE TABLE galritix_class_ingredient (
    classunivid TEXT NOT NULL REFERENCES galritix_class (classunivid),
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    PRIMARY KEY (classunivid, hicseqno)
);
-- Allergen groups (statuscode = code type 122, potentiallyinactivecode = code type 129) and their ingredients.
CREATE TABLE galritix_allergen_group (
    allergengroupid INTEGER NOT NULL PRIMARY KEY,
    descdisplay TEXT NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    potentiallyinactivecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_allergen_group_ingredient (
    allergengroupid INTEGER NOT NULL REFERENCES galritix_allergen_group (allergengroupid),
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    PRIMARY KEY (allergengroupid, hicseqno)
);
-- Allergen group cross-sensitivities (statuscode = code type 153).
CREATE TABLE galritix_allergen_xsens (
    axsid INTEGER NOT NULL PRIMARY KEY,
    descdisplay TEXT NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    potentiallyinactivecode TEXT
);
-- Allergen pick-list: each row is one searchable description (the concept's own name or a cross-reference) of
-- an allergen concept (allergen group, ingredient or drug name UnivID).
CREATE TABLE galritix_allergen_picklist (
    conceptunivid TEXT NOT NULL,
    descdisplay TEXT NOT NULL,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    PRIMARY KEY (conceptunivid, descsearch)
);
-- The user's own pick-list descriptions of GALRITIX allergen concepts (same layout).
CREATE TABLE galritix_custom_allergen_picklist (
    conceptunivid TEXT NOT NULL,
    descdisplay TEXT NOT NULL,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL,
    PRIMARY KEY (conceptunivid, descsearch)
);
-- == Clinical quality measures ==
CREATE TABLE galritix_cqm (
    emeasureid INTEGER NOT NULL,
    qualitydataelement TEXT,
    valuesetoid TEXT NOT NULL,
    codesystem TEXT,
    codesystemversion TEXT,
    conceptid TEXT NOT NULL,
    title TEXT,
    nqfid TEXT,
    version TEXT,
    eligibility TEXT,
    category TEXT,
    valuesetname TEXT,
    valuesetversion TEXT,
    conceptdescription TEXT
);

-- == Hierarchy, ingredients and strengths, ingredient search ==
-- Replacements of a retired concept (drug, ingredient, allergen group ...): both sides as UnivID text.
CREATE TABLE galritix_replacement (
    univid TEXT NOT NULL,
    replacementunivid TEXT NOT NULL,
    PRIMARY KEY (univid, replacementunivid)
);
-- Strengths of the ingredients of a dispensable generic. Amounts 0 mean "none"; *uomid are
-- galritix_master_unit ids, *typeid galritix_master_strength_type ids, strengthstatusid
-- galritix_master_strength_status ids. The base and total range maxima use strengthuomid.
CREATE TABLE galritix_ingredient_strength (
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    strengthstatusid INTEGER NOT NULL DEFAULT 1,
    strength NUMERIC NOT NULL DEFAULT 0,
    strengthuomid INTEGER NOT NULL DEFAULT 0,
    strengthtypeid INTEGER NOT NULL DEFAULT 0,
    rangemin NUMERIC NOT NULL DEFAULT 0,
    rangeminuomid INTEGER NOT NULL DEFAULT 0,
    basestrength NUMERIC NOT NULL DEFAULT 0,
    basestrengthuomid INTEGER NOT NULL DEFAULT 0,
    basestrengthtypeid INTEGER NOT NULL DEFAULT 0,
    rangemax NUMERIC NOT NULL DEFAULT 0,
    rangemaxuomid INTEGER NOT NULL DEFAULT 0,
    baserangemax NUMERIC NOT NULL DEFAULT 0,
    totalrangemax NUMERIC NOT NULL DEFAULT 0,
    PRIMARY KEY (gcnseqno, hicseqno)
);
-- Inactive-ingredient research per drug (any concept, by UnivID text): how many of its products
-- exist and how many were researched; then per inactive ingredient in how many researched products
-- it is present / not present. A packaged drug with rows here has an inactive-ingredient evaluation.
CREATE TABLE galritix_inactive_ingred_lookup (
    drugunivid TEXT NOT NULL PRIMARY KEY,
    totalproductscount INTEGER NOT NULL,
    researchedproductscount INTEGER NOT NULL
);
CREATE TABLE galritix_inactive_ingred (
    drugunivid TEXT NOT NULL,
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    notpresentcount INTEGER NOT NULL,
    presentcount INTEGER NOT NULL,
    PRIMARY KEY (drugunivid, hicseqno)
);

-- == Clinical modules and interaction screens ==
-- Clinical-module ids of a drug concept (by UnivID text, e.g. 'GALRITIX.DISPDRUG+10001'):
-- 'GALRITIX.DDIM+n', DFIM, DPT, GERI, LACT, PEDI, PREG, PEMONO. A packaged drug uses its dispensable drug's rows.
CREATE TABLE galritix_clinical_link (
    drugunivid TEXT NOT NULL,
    clinicalunivid TEXT NOT NULL,
    PRIMARY KEY (drugunivid, clinicalunivid)
);
-- Drug-drug interaction records. Ids below 16001 pair with 32000 - id (the same interaction, agents reversed).
-- severity_code: code type 14; clin_effect1/2: code type 15; doc_*: code types 134-139.
CREATE TABLE galritix_ddim (
    interaction_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    severity_code TEXT NOT NULL,
    monograph_id INTEGER NOT NULL DEFAULT 0,
    edi_page_ref TEXT,
    doc_manuf TEXT,
    doc_human_trial TEXT,
    doc_animal_study TEXT,
    doc_meeting_abstract TEXT,
    doc_review_article TEXT,
    doc_case_report TEXT,
    clin_effect1 TEXT,
    clin_effect2 TEXT
);
-- Drug-drug links of a drug concept; complement_id = 32000 - interaction_id. A row with hicseqno
-- set is an inactive-ingredient link (that ingredient is in the drug as an inactive ingredient).
CREATE TABLE galritix_ddim_drug_link (
    drugunivid TEXT NOT NULL,
    interaction_id INTEGER NOT NULL REFERENCES galritix_ddim (interaction_id),
    complement_id INTEGER NOT NULL,
    hicseqno INTEGER REFERENCES galritix_ingredient (hicseqno),
    PRIMARY KEY (drugunivid, interaction_id)
);
-- Consumer wording of the drug-drug severity codes (professional wording: galritix_codelongdesc, type 14).
CREATE TABLE galritix_ddim_severity_consumer (
    codevalue TEXT NOT NULL,
    linenumber INTEGER NOT NULL,
    linetext TEXT NOT NULL,
    PRIMARY KEY (codevalue, linenumber)
);
-- Customer-defined severities and drug pairs of interactions, by category.
CREATE TABLE galritix_ddim_custom_severity (
    category TEXT NOT NULL,
    interaction_id INTEGER NOT NULL,
    severity_code TEXT NOT NULL,
    PRIMARY KEY (category, interaction_id)
);
CREATE TABLE galritix_ddim_custom_pair (
    category TEXT NOT NULL,
    drugunivid1 TEXT NOT NULL,
    drugunivid2 TEXT NOT NULL,
    interaction_id INTEGER NOT NULL,
    PRIMARY KEY (category, drugunivid1, drugunivid2, interaction_id)
);
-- Drug-food interactions; significance_code: code type 16.
CREATE TABLE galritix_dfim (
    dfim_id INTEGER NOT NULL PRIMARY KEY,
    interactor TEXT NOT NULL,
    monograph_id INTEGER NOT NULL DEFAULT 0,
    result TEXT,
    advice TEXT,
    significance_code TEXT NOT NULL
);
-- Duplicate-therapy classes (99999999 = not applicable) and customer allowances per category.
CREATE TABLE galritix_dpt_class (
    dpt_class_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    allowance INTEGER NOT NULL
);
CREATE TABLE galritix_dpt_custom_allowance (
    dpt_class_id INTEGER NOT NULL REFERENCES galritix_dpt_class (dpt_class_id),
    category TEXT NOT NULL,
    allowance INTEGER NOT NULL,
    PRIMARY KEY (dpt_class_id, category)
);
-- Geriatric precautions: severity code type 88; system codes types 144-149; Beers/HEDIS/STOPP list codes 150-152 ('Y'/'N').
CREATE TABLE galritix_geri (
    geri_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    severity_code TEXT NOT NULL,
    sys_renal TEXT NOT NULL DEFAULT 'N',
    sys_hepatic TEXT NOT NULL DEFAULT 'N',
    sys_cardio TEXT NOT NULL DEFAULT 'N',
    sys_pulmonary TEXT NOT NULL DEFAULT 'N',
    sys_neuro TEXT NOT NULL DEFAULT 'N',
    sys_endocrine TEXT NOT NULL DEFAULT 'N',
    beers TEXT NOT NULL DEFAULT 'N',
    hedis TEXT NOT NULL DEFAULT 'N',
    stopp TEXT NOT NULL DEFAULT 'N',
    narrative TEXT
);
-- Lactation precautions: severity code type 89, excretion effect type 90, lactation effect type 91.
CREATE TABLE galritix_lact (
    lact_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    severity_code TEXT NOT NULL,
    excretion_effect TEXT,
    lactation_effect TEXT,
    narrative TEXT
);
-- Pediatric precautions: severity code type 92; the patient age range in days they apply to.
CREATE TABLE galritix_pedi (
    pedi_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    severity_code TEXT NOT NULL,
    age_low_days INTEGER NOT NULL,
    age_high_days INTEGER NOT NULL,
    narrative TEXT
);
-- Pregnancy precautions: severity code type 93; boxed warning 'Y'/'N'.
CREATE TABLE galritix_preg (
    preg_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    severity_code TEXT NOT NULL,
    boxed_warning_ind TEXT NOT NULL DEFAULT 'N'
);
-- Pregnancy monographs: lines per section (section_code: code type 181), linked to records by UnivID.
CREATE TABLE galritix_preg_mono (
    monograph_id INTEGER NOT NULL,
    section_code INTEGER NOT NULL,
    line_seq INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    PRIMARY KEY (monograph_id, section_code, line_seq)
);
CREATE TABLE galritix_preg_mono_link (
    pregunivid TEXT NOT NULL,
    monograph_id INTEGER NOT NULL,
    PRIMARY KEY (pregunivid, monograph_id)
);
-- Literature references of pregnancy records (reference_type_id: code type 182).
CREATE TABLE galritix_preg_reference (
    pregunivid TEXT NOT NULL,
    reference_id INTEGER NOT NULL,
    reference_type_id INTEGER NOT NULL,
    title TEXT,
    author TEXT,
    name TEXT,
    issue_date TEXT,
    volume TEXT,
    issue TEXT,
    page TEXT,
    pubmed_id TEXT,
    url_text TEXT,
    PRIMARY KEY (pregunivid, reference_id)
);
-- Customer screening rules by category: add ('Y') or remove ('N') a clinical module for a drug,
-- and clinical modules excluded from screening altogether.
CREATE TABLE galritix_custom_clinical_drug (
    category TEXT NOT NULL,
    clinicalunivid TEXT NOT NULL,
    drugunivid TEXT NOT NULL,
    include_ind TEXT NOT NULL,
    PRIMARY KEY (category, clinicalunivid, drugunivid)
);
CREATE TABLE galritix_custom_clinical_exclusion (
    category TEXT NOT NULL,
    clinicalunivid TEXT NOT NULL,
    PRIMARY KEY (category, clinicalunivid)
);

-- == Dose-range checking (min/max and DRC records) ==
-- drugunivid: the dispensable generic's UnivID text ('GALRITIX.DISPGEN+n'). Ages in days.
-- Amount columns pair with a *unitid column (galritix_master_unit); NULL or 0 unit = none.
-- MinMax daily strengths are metric (e.g. 42 mg/day, 41 mg/kg/day), daily units are dose-form
-- units (e.g. 53 tablet/day). warningcode: code type 512; dosingagesourcecode: code type 513.
CREATE TABLE galritix_dose_minmax (
    drugunivid TEXT NOT NULL,
    lowage INTEGER NOT NULL,
    highage INTEGER NOT NULL,
    mindailydosestrength NUMERIC,
    mindailydosestrengthunitid INTEGER,
    mindailydoseunits NUMERIC,
    mindailydoseunitsunitid INTEGER,
    maxdailydosestrength NUMERIC,
    maxdailydosestrengthunitid INTEGER,
    maxdailydoseunits NUMERIC,
    maxdailydoseunitsunitid INTEGER,
    ntedailydosestrength NUMERIC,
    ntedailydosestrengthunitid INTEGER,
    ntedailydoseunits NUMERIC,
    ntedailydoseunitsunitid INTEGER,
    dosingagesourcecode TEXT,
    warningcode TEXT,
    patientparamreqind TEXT NOT NULL DEFAULT 'N',
    PRIMARY KEY (drugunivid, lowage)
);
-- DRC records: _m metric, _f dose-form side; per-day amounts in daily units, frequencies in doses
-- per day, durations in days. rtid: galritix_master_route; dosetypecode: galritix_master_dose_type;
-- dxid: medical condition (4892 = all common indications). exclusioncode (code type 507) marks an
-- exclusion row without limits; creatinineclrthresholdunitid 1 = mL/minute, 2 = mL/minute/1.73 m2.
CREATE TABLE galritix_dose_drc (
    drugunivid TEXT NOT NULL,
    rtid INTEGER,
    lowagedays INTEGER NOT NULL,
    highagedays INTEGER NOT NULL,
    dxid INTEGER,
    dosetypecode INTEGER,
    lowgestbirthageweeks INTEGER,
    highgestbirthageweeks INTEGER,
    lowcurrentweightgrams INTEGER,
    highcurrentweightgrams INTEGER,
    exclusioncode TEXT,
    patientparamreqind TEXT NOT NULL DEFAULT 'N',
    dosingagesourcecode TEXT,
    lowdoseperday_m NUMERIC, lowdoseperdayunitid_m INTEGER,
    highdoseperday_m NUMERIC, highdoseperdayunitid_m INTEGER,
    lowdoseperday_f NUMERIC, lowdoseperdayunitid_f INTEGER,
    highdoseperday_f NUMERIC, highdoseperdayunitid_f INTEGER,
    maxdoseperday_m NUMERIC, maxdoseperdayunitid_m INTEGER,
    maxdoseperday_f NUMERIC, maxdoseperdayunitid_f INTEGER,
    maxsingledose_m NUMERIC, maxsingledoseunitid_m INTEGER,
    maxsingledose_f NUMERIC, maxsingledoseunitid_f INTEGER,
    maxlifedose_m NUMERIC, maxlifedoseunitid_m INTEGER,
    maxlifedose_f NUMERIC, maxlifedoseunitid_f INTEGER,
    ntesingledose_m NUMERIC, ntesingledoseunitid_m INTEGER,
    ntesingledose_f NUMERIC, ntesingledoseunitid_f INTEGER,
    lowelimhalflife NUMERIC,
    highelimhalflife NUMERIC,
    halflifeunitid INTEGER,
    lowfrequency_m NUMERIC,
    highfrequency_m NUMERIC,
    lowfrequency_f NUMERIC,
    highfrequency_f NUMERIC,
    lowdurationoftx NUMERIC,
    highdurationoftx NUMERIC,
    maxdurationoftx NUMERIC,
    hepaticimpairmentind TEXT NOT NULL DEFAULT 'N',
    renalimpairmentind TEXT NOT NULL DEFAULT 'N',
    creatinineclrthreshold NUMERIC,
    creatinineclrthresholdunitid INTEGER,
    exclusionreasonid INTEGER,
    severitylevelcode INTEGER,
    availableprecautionind TEXT NOT NULL DEFAULT 'N',
    exclusionmessagetext TEXT,
    nextscreeningdosetext TEXT,
    nextscreeningdoseagetext TEXT,
    antineoplastics_ind TEXT NOT NULL DEFAULT 'N'
);
-- Renal adjustments of DRC records: creatinine clearance in mL/minute; dosingadjustmenttypecode:
-- code type 511. A row without limits is a renal exclusion.
CREATE TABLE galritix_dose_drc_renal (
    drugunivid TEXT NOT NULL,
    rtid INTEGER,
    lowagedays INTEGER NOT NULL,
    highagedays INTEGER NOT NULL,
    dxid INTEGER,
    dosetypecode INTEGER,
    lowcreatinineclr NUMERIC NOT NULL,
    highcreatinineclr NUMERIC NOT NULL,
    sortorder INTEGER NOT NULL,
    dosingadjustmenttypecode TEXT,
    patientparamreqind TEXT NOT NULL DEFAULT 'N',
    lowdoseperday_m NUMERIC, lowdoseperdayunitid_m INTEGER,
    highdoseperday_m NUMERIC, highdoseperdayunitid_m INTEGER,
    lowdoseperday_f NUMERIC, lowdoseperdayunitid_f INTEGER,
    highdoseperday_f NUMERIC, highdoseperdayunitid_f INTEGER,
    maxdoseperday_m NUMERIC, maxdoseperdayunitid_m INTEGER,
    maxdoseperday_f NUMERIC, maxdoseperdayunitid_f INTEGER,
    maxsingledose_m NUMERIC, maxsingledoseunitid_m INTEGER,
    maxsingledose_f NUMERIC, maxsingledoseunitid_f INTEGER,
    ntesingledose_m NUMERIC, ntesingledoseunitid_m INTEGER,
    ntesingledose_f NUMERIC, ntesingledoseunitid_f INTEGER,
    lowfrequency_m NUMERIC,
    highfrequency_m NUMERIC,
    lowfrequency_f NUMERIC,
    highfrequency_f NUMERIC,
    footnote TEXT,
    monographid INTEGER NOT NULL DEFAULT 0
);
-- Median pediatric weights by age (days) and gender (galritix_master_gender: 1 female, 2 male).
CREATE TABLE galritix_dose_pediatric_weight (
    lowageindays INTEGER NOT NULL,
    highageindays INTEGER NOT NULL,
    agerangedescription TEXT NOT NULL,
    weightinkilo NUMERIC NOT NULL,
    percentile NUMERIC NOT NULL,
    gendercode INTEGER NOT NULL,
    PRIMARY KEY (gendercode, lowageindays)
);

-- == External vocabularies and interoperability ==
-- External vocabulary types (code type 170) and the HL7 OID of their category (code type 175).
CREATE TABLE galritix_ext_vocab_type (
    extvocabtypecode TEXT NOT NULL PRIMARY KEY,
    hl7oid TEXT NOT NULL
);
-- GALRITIX-associated external vocabulary concepts; desc_search / alt_desc_search as in the other search columns.
CREATE TABLE galritix_ext_vocab (
    extvocabtypecode TEXT NOT NULL,
    extvocabid TEXT NOT NULL,
    description TEXT NOT NULL,
    desc_search TEXT NOT NULL,
    alt_desc_search TEXT NOT NULL,
    PRIMARY KEY (extvocabtypecode, extvocabid)
);
-- Links of GALRITIX concepts (UnivID text) to external vocabulary concepts; rank 0 is the best match.
CREATE TABLE galritix_ext_vocab_link (
    univid TEXT NOT NULL,
    extvocabtypecode TEXT NOT NULL,
    extvocabid TEXT NOT NULL,
    rank INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY (univid, extvocabtypecode, extvocabid)
);
-- Replaced external vocabulary ids (associated and non-associated alike).
CREATE TABLE galritix_ext_vocab_history (
    extvocabtypecode TEXT NOT NULL,
    replacedid TEXT NOT NULL,
    replacementid TEXT NOT NULL,
    PRIMARY KEY (extvocabtypecode, replacedid)
);
-- Non-GALRITIX-associated concepts; their description is property 17001 in galritix_ext_vocab_value.
CREATE TABLE galritix_ext_vocab_nonassoc (
    extvocabtypecode TEXT NOT NULL,
    extvocabid TEXT NOT NULL,
    desc_search TEXT NOT NULL,
    alt_desc_search TEXT NOT NULL,
    PRIMARY KEY (extvocabtypecode, extvocabid)
);
-- Associations between two non-associated concepts (side 1 to side 2).
CREATE TABLE galritix_ext_vocab_nonassoc_link (
    extvocabtypecode1 TEXT NOT NULL,
    extvocabid1 TEXT NOT NULL,
    extvocabtypecode2 TEXT NOT NULL,
    extvocabid2 TEXT NOT NULL,
    PRIMARY KEY (extvocabtypecode1, extvocabid1, extvocabtypecode2, extvocabid2)
);
-- Interoperable concepts: conceptkind 'D' drug, 'A' allergen, 'C' condition; code = external vocabulary id.
CREATE TABLE galritix_interop_concept (
    conceptkind TEXT NOT NULL,
    code TEXT NOT NULL,
    extvocabtypecode TEXT NOT NULL,
    description TEXT NOT NULL,
    desc_search TEXT NOT NULL,
    alt_desc_search TEXT NOT NULL,
    PRIMARY KEY (conceptkind, code, extvocabtypecode)
);
-- The GALRITIX concepts (UnivID text) an interoperable concept stands for. Indicators are 1/0; dates are
-- yyyymmdd numbers; valuesetid is the type classification (0 = unclassified).
CREATE TABLE galritix_interop_link (
    conceptkind TEXT NOT NULL,
    code TEXT NOT NULL,
    extvocabtypecode TEXT NOT NULL,
    univid TEXT NOT NULL,
    preferredind INTEGER NOT NULL DEFAULT 0,
    dampicklistind INTEGER NOT NULL DEFAULT 0,
    multisetind INTEGER NOT NULL DEFAULT 0,
    relatedind INTEGER NOT NULL DEFAULT 0,
    partialind INTEGER NOT NULL DEFAULT 0,
    rxcui TEXT,
    adddate INTEGER,
    inactivedate INTEGER,
    valuesetid INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY (conceptkind, code, extvocabtypecode, univid)
);
-- Interoperable type classifications (value sets).
CREATE TABLE galritix_interop_typeclass (
    valuesetid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    comment TEXT,
    extvocabtypecode TEXT NOT NULL,
    adddate INTEGER,
    inactivedate INTEGER
);
-- RxCUIs of an interoperable drug that screening does not cover.
CREATE TABLE galritix_interop_unscreened (
    rxcui TEXT NOT NULL,
    unscreenedrxcui TEXT NOT NULL,
    description TEXT NOT NULL,
    PRIMARY KEY (rxcui, unscreenedrxcui)
);
-- RxNorm terms of an RxCUI (one row per source term).
CREATE TABLE galritix_rxnorm_rxcui (
    rxn_term_id INTEGER NOT NULL PRIMARY KEY,
    rxcui TEXT NOT NULL,
    description TEXT NOT NULL,
    extvocabtypecode TEXT,
    rxn_sab TEXT,
    rxn_tty TEXT,
    rxn_code TEXT,
    rxn_suppress TEXT,
    galritix_exclude_rxcui_ind TEXT NOT NULL DEFAULT 'N',
    evd_prescribable_rxcui_ind TEXT NOT NULL DEFAULT 'N',
    search_desc TEXT NOT NULL,
    alt_search_desc TEXT NOT NULL
);
-- SNOMED allergen terms; sct_type_id = SNOMEDAllergenCodeDesignation (1 preferred, 2 synonym, 3 fully specified).
CREATE TABLE galritix_snomed_code (
    sct_description_id TEXT NOT NULL PRIMARY KEY,
    snomed_value_set_id INTEGER NOT NULL,
    extvocabid TEXT NOT NULL,
    extvocabtypecode TEXT NOT NULL,
    description TEXT NOT NULL,
    add_date INTEGER,
    inactive_date INTEGER,
    sct_type_id INTEGER NOT NULL,
    term_search TEXT NOT NULL,
    alt_term_search TEXT NOT NULL
);

-- == Medical conditions, indications, contraindications, side effects ==
-- Medical conditions by DXID (statuscode '0' live, '1' replaced, '2' retired; diseasedurationcode
-- 1 acute, 2 chronic, 3 both). Search columns: SearchableText (descsearch*) and Metaphone (altdescsearch*) forms.
CREATE TABLE galritix_medcond (
    dxid INTEGER NOT NULL PRIMARY KEY,
    descriptionshort TEXT NOT NULL,
    descriptionlong TEXT NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    fdbdx TEXT,
    diseasedurationcode TEXT,
    haschildrenind TEXT NOT NULL DEFAULT 'N',
    toplevelind TEXT NOT NULL DEFAULT 'N',
    hasdrugsthatcauseind TEXT NOT NULL DEFAULT 'N',
    hasdrugsthattreatind TEXT NOT NULL DEFAULT 'N',
    hasdrugstoavoidind TEXT NOT NULL DEFAULT 'N',
    descsearchshort TEXT NOT NULL,
    descsearchlong TEXT NOT NULL,
    altdescsearchshort TEXT NOT NULL,
    altdescsearchlong TEXT NOT NULL
);
-- External-vocabulary conditions (vocabtypeid: code type 500, e.g. '05' ICD-10-CM, '10' SNOMED).
CREATE TABLE galritix_medcond_ext (
    vocabid TEXT NOT NULL,
    vocabtypeid TEXT NOT NULL,
    descriptionshort TEXT NOT NULL,
    descriptionlong TEXT NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    clinicallinkind TEXT NOT NULL DEFAULT 'N',
    hasdrugsthatcauseind TEXT NOT NULL DEFAULT 'N',
    hasdrugsthattreatind TEXT NOT NULL DEFAULT 'N',
    hasdrugstoavoidind TEXT NOT NULL DEFAULT 'N',
    haschildind TEXT NOT NULL DEFAULT 'N',
    toplevelind TEXT NOT NULL DEFAULT 'N',
    icdfirstdate TEXT,
    icdlastdate TEXT,
    descsearchshort TEXT NOT NULL,
    descsearchlong TEXT NOT NULL,
    altdescsearchshort TEXT NOT NULL,
    altdescsearchlong TEXT NOT NULL,
    PRIMARY KEY (vocabid, vocabtypeid)
);
-- Synonyms of DXID conditions (nametypecode: code type 503).
CREATE TABLE galritix_medcond_synonym (
    synonymid INTEGER NOT NULL PRIMARY KEY,
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    nametypecode TEXT NOT NULL,
    descriptionlong TEXT NOT NULL,
    descriptionshort TEXT NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    descsearchlong TEXT NOT NULL,
    descsearchshort TEXT NOT NULL,
    altdescsearchlong TEXT NOT NULL,
    altdescsearchshort TEXT NOT NULL
);
-- Hierarchies, replacements, extended properties and billable history.
CREATE TABLE galritix_medcond_rel (
    parent_dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    child_dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    PRIMARY KEY (parent_dxid, child_dxid)
);
CREATE TABLE galritix_medcond_ext_rel (
    vocabtypeid TEXT NOT NULL,
    parent_vocabid TEXT NOT NULL,
    child_vocabid TEXT NOT NULL,
    PRIMARY KEY (vocabtypeid, parent_vocabid, child_vocabid)
);
CREATE TABLE galritix_medcond_replacement (
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    replacement_dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    PRIMARY KEY (dxid, replacement_dxid)
);
CREATE TABLE galritix_medcond_value (
    dxid INTEGER NOT NULL, propertyid INTEGER NOT NULL,
    sequencenumber INTEGER NOT NULL DEFAULT 1, propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_medcond_ext_value (
    vocabtypeid TEXT NOT NULL, vocabid TEXT NOT NULL, propertyid INTEGER NOT NULL,
    sequencenumber INTEGER NOT NULL DEFAULT 1, propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_medcond_ext_billable (
    vocabtypeid TEXT NOT NULL,
    vocabid TEXT NOT NULL,
    firstbillabledate TEXT NOT NULL,
    lastbillabledate TEXT,
    PRIMARY KEY (vocabtypeid, vocabid, firstbillabledate)
);
-- Navigation from a condition to the conditions its clinical records are coded on
-- (navcode: code type 502, '01' equal, '02' broader, '03' narrower, '04' related); every condition has its '01' row.
CREATE TABLE galritix_medcond_nav (
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    hit_dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    navcode TEXT NOT NULL,
    PRIMARY KEY (dxid, hit_dxid)
);
-- The same from external-vocabulary conditions; navcode '01' rows are the cross-reference, bestfitind
-- rows the best fit of the DXID (link active from firstactivedate until lastactivedate, open when null).
CREATE TABLE galritix_medcond_ext_link (
    vocabtypeid TEXT NOT NULL,
    vocabid TEXT NOT NULL,
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    navcode TEXT NOT NULL,
    bestfitind TEXT NOT NULL DEFAULT 'N',
    firstactivedate TEXT,
    lastactivedate TEXT,
    PRIMARY KEY (vocabtypeid, vocabid, dxid)
);
-- Clinical records per clinical formulation (gcnseqno); labeledcode: code type 86, predictorcode 115,
-- severitylevelcode 85 (drug-disease) / 95 (side effect), frequencycode 94, visibility/lab/physician codes 96/97/98.
CREATE TABLE galritix_indication (
    indcts INTEGER NOT NULL,
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    sequencenumber INTEGER NOT NULL,
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    labeledcode TEXT NOT NULL,
    proxyind TEXT,
    predictorcode TEXT,
    hitdrugdesc TEXT NOT NULL,
    PRIMARY KEY (gcnseqno, dxid)
);
CREATE TABLE galritix_drug_disease (
    ddxcn INTEGER NOT NULL,
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    sequencenumber INTEGER NOT NULL,
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    severitylevelcode TEXT NOT NULL,
    hitdrugdesc TEXT NOT NULL,
    PRIMARY KEY (gcnseqno, dxid)
);
CREATE TABLE galritix_side_effect (
    sideid INTEGER NOT NULL,
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    sequencenumber INTEGER NOT NULL,
    dxid INTEGER NOT NULL REFERENCES galritix_medcond (dxid),
    frequencycode TEXT NOT NULL,
    severitylevelcode TEXT NOT NULL,
    visibilitycode TEXT,
    labcode TEXT,
    physiciancode TEXT,
    hypersensind TEXT,
    hitdrugdesc TEXT NOT NULL,
    PRIMARY KEY (gcnseqno, dxid)
);
-- Customer indications of routed generics, by category (vocabtypeid '07' = DXID).
CREATE TABLE galritix_custom_indication (
    category TEXT NOT NULL,
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    vocabid TEXT NOT NULL,
    vocabtypeid TEXT NOT NULL,
    comments TEXT,
    PRIMARY KEY (category, rtgenid, vocabid, vocabtypeid)
);
-- The clinical formulation of each drug concept that has one, by UnivID text.
CREATE VIEW galritix_medcond_drug_v AS
    SELECT 'GALRITIX.DISPDRUG+' || medid AS drugunivid, gcnseqno FROM galritix_dispensabledrug
    UNION SELECT 'GALRITIX.RTDRUG+' || rmid, gcnseqno FROM galritix_dispensabledrug
    UNION SELECT 'GALRITIX.RTDFDRUG+' || rdfmid, gcnseqno FROM galritix_dispensabledrug
    UNION SELECT 'GALRITIX.DISPGEN+' || gcnseqno, gcnseqno FROM galritix_dispensablegeneric
    UNION SELECT 'GALRITIX.RTGEN+' || rtgenid, gcnseqno FROM galritix_dispensablegeneric
    UNION SELECT 'GALRITIX.RTDFGEN+' || rtdfgenid, gcnseqno FROM galritix_dispensablegeneric;

-- == Drug-allergy links, Medicare Part D dose strengths ==
-- Drug-allergy links of a drug (by UnivID text; packaged and dispensable drugs take the rows of their
-- dispensable generic) and of an allergen (ingredient or allergen group). A drug and an allergen match
-- where their relatedunivid is the same; hitunivid is the ingredient, allergen group or cross-sensitivity
-- (GALRITIX.ALGNXSEN+id) the hit is reported as. interactinghics: ingredient ids separated by ';'.
-- activeproductscode = code type 154, ingredienttypebasiscode = code type 155 ('1' inactive ingredient).
CREATE TABLE galritix_dam_drug_link (
    drugunivid TEXT NOT NULL,
    hitunivid TEXT NOT NULL,
    relatedunivid TEXT NOT NULL,
    interactinghics TEXT,
    activeproductscode TEXT NOT NULL,
    ingredienttypebasiscode TEXT NOT NULL,
    PRIMARY KEY (drugunivid, hitunivid, relatedunivid)
);
CREATE TABLE galritix_dam_allergen_link (
    allergenunivid TEXT NOT NULL,
    hitunivid TEXT NOT NULL,
    relatedunivid TEXT NOT NULL,
    interactinghics TEXT,
    activeproductscode TEXT NOT NULL,
    ingredienttypebasiscode TEXT NOT NULL,
    PRIMARY KEY (allergenunivid, hitunivid, relatedunivid)
);
-- Medicare Part D: inclusion reasons, measure time frames, and per packaged drug and measure
-- (mc_measure_code 1 acetaminophen, 2 morphine equivalent) the amount per unit of product
-- (tablet, each or mL); strength_uom_id is a galritix_master_unit id.
CREATE TABLE galritix_mc_inclusion_reason (
    galritix_inclusion_reason_cd INTEGER NOT NULL PRIMARY KEY,
    galritix_inclusion_reason_desc TEXT NOT NULL,
    galritix_inclusion_reason_def TEXT NOT NULL
);
CREATE TABLE galritix_mc_measure_timeframe (
    mc_measure_timeframe_id INTEGER NOT NULL PRIMARY KEY,
    mc_measure_timeframe_desc TEXT NOT NULL,
    mc_measure_timeframe_def TEXT NOT NULL
);
CREATE TABLE galritix_mc_dose_strength (
    pdid TEXT NOT NULL REFERENCES galritix_packageddrug (pdid),
    mc_measure_code INTEGER NOT NULL,
    galritix_inclusion_reason_cd INTEGER NOT NULL REFERENCES galritix_mc_inclusion_reason (galritix_inclusion_reason_cd),
    mc_measure_timeframe_id INTEGER NOT NULL REFERENCES galritix_mc_measure_timeframe (mc_measure_timeframe_id),
    strength NUMERIC NOT NULL,
    strength_uom_id INTEGER NOT NULL,
    PRIMARY KEY (pdid, mc_measure_code)
);
